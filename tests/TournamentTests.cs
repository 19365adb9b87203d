/*
 * There is one test for each tournament stage, from booting into the preparation level through the
 * lobby, race start, driving, trails, finishing and scoring, picking between races, the winner
 * screen and the keyboard and trigger commands. The tests drive the game with the same Play calls
 * as the rule tests and check the current level, the director's gameState, raceNumber and scores,
 * the count of objects with each tag, and the text of GUI labels. Count and Field are small
 * helpers: Field reads private fields of the trail by reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each tournament job in shared/JOBS.md (T1-T13).
public class TournamentTests
{
    static int Count(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    // T1 start
    [Fact]
    public void StartSetsTheWorldWidthDrawsFivePowerUpsAndLoadsThePreparation()
    {
        Play.Boot();
        // The world width is checked to two decimals right after boot, together with five distinct
        // live power-ups drawn for the tournament.
        Assert.Equal(177.78f, Play.Settings.worldWidth, 2);
        Assert.Equal(5, Play.Director.tournamentPowerUps.Distinct().Count());
        Assert.All(Play.Director.tournamentPowerUps, p => Assert.True(p.live));
        Assert.Equal("Prepare", Play.Level);
        Assert.Equal(Play.Settings.cameraBackgroundColors[1], Camera.main.backgroundColor);
    }

    // T2 lobby
    [Fact]
    public void LobbyMarksEachPlayerReadyOnceAndStartsTheRaceASecondAfterTheFourth()
    {
        Play.Boot();
        // Player 2 presses twice. The second press must not count again, so readyCount stays 1,
        // and only label Ready1 changes, because the labels are numbered from 0.
        Play.Tap("Joystick2Button0");
        Play.Tap("Joystick2Button0");
        Assert.Equal("Ready!", GameObject.Find("Ready1").guiText.text);
        Assert.Equal("Ready", GameObject.Find("Ready0").guiText.text);
        Assert.Equal(1, GameObject.Find("prepare").GetComponent<prepareTimeout>().readyCount);
        // The other three press together. At 0.9 s the level is still Prepare, and by 1.1 s the
        // race has loaded, a second after the fourth press.
        Play.Tap("Joystick1Button0", "Joystick3Button0", "Joystick4Button0");
        Play.Seconds(0.9f);
        Assert.Equal("Prepare", Play.Level);
        Play.Seconds(0.2f);
        Assert.Equal("Race", Play.Level);
        Assert.Equal("Race", Play.Director.gameState);
    }

    // T3 world
    [Fact]
    public void RaceLevelHoldsBackgroundTerrainAndGoalWithTheStartStripClear()
    {
        Play.ToRace();
        Settings s = Play.Settings;
        Assert.Equal(1, Count("Background"));
        GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
        Assert.NotEmpty(terrain);
        foreach (Surface surface in s.surfaces)
            Assert.InRange(terrain.Count(t => t.GetComponent<SurfaceController>().type == surface.name), 0, surface.amountMax);
        // The goal's x is 0.5*(1 - margin)*worldWidth. For example, a margin of 0.1 and a width of
        // 177.78 put it at 80.00.
        Assert.Equal(0.5f * (1 - s.goal.margin) * s.worldWidth, GameObject.Find("goal").transform.position.x, 3);
        float left = -0.5f * s.worldWidth, stripEdge = left + s.playerStartWidth * s.worldWidth;
        // A piece breaks the rule only if it starts before the strip's right edge and ends after
        // the world's left edge, that is, if it overlaps the start strip.
        Assert.All(terrain, t => Assert.False(t.renderer.bounds.min.x < stripEdge && t.renderer.bounds.max.x > left));
    }

    // T4 race start
    [Fact]
    public void CountdownClicksFourTimesAtTheGoalAndTheFourthReleasesThePlayers()
    {
        Play.ToRace();
        Assert.Equal(4, Count("Player"));
        Assert.All(GameObject.FindGameObjectsWithTag("Player"), p => Assert.NotNull(p.transform.Find("trail")));
        Assert.Equal(1, Count("StartRegion"));
        Vector3 goal = GameObject.Find("goal").transform.position;
        var clicks = new System.Collections.Generic.List<float>();
        GameObject last = null;
        // Play.Until re-runs this check as the game runs until it returns true. A CircleDrawer
        // clone that differs from the last one seen counts as a new click, so the same circle is
        // never counted twice.
        Play.Until(() =>
        {
            GameObject circle = GameObject.Find("CircleDrawer(Clone)");
            if (circle != null && circle != last)
            {
                clicks.Add(Time.time);
                Assert.Equal(goal.x, circle.transform.position.x, 3);
                // The players stay confined for the first three clicks and are released exactly on
                // the fourth.
                Assert.Equal(clicks.Count < 4, Play.Controller(1).confinePlayerToStartRegion);
                last = circle;
            }
            return clicks.Count == 4;
        });
        // Each gap between consecutive clicks must be one second, to one decimal.
        Assert.All(clicks.Skip(1).Select((t, i) => t - clicks[i]), gap => Assert.Equal(1f, gap, 1));
        Assert.False(Play.Controller(1).confinePlayerToStartRegion);
        Play.Seconds(0.1f);
        Assert.Equal(0, Count("StartRegion"));
        Assert.True(Play.Player(1).transform.Find("trail").gameObject.GetComponent<VectrosityTrail>().keepGoing);
        Assert.NotNull(GameObject.Find("allMarkersHolder"));
    }

    // T5 driving
    [Fact]
    public void StickMovesThePlayerAndTheSurfaceUnderItSetsResistanceAndGrip()
    {
        Play.ToRelease();
        Input.SetAxis("joystick1x", 1);
        // The stick input (1, 0.5) over one second must move player 1 more than 5 right and 2 up.
        // Player 2, with no input, keeps the x that player 1 started at.
        Input.SetAxis("joystick1y", 0.5f);
        Vector3 start = Play.Player(1).transform.position;
        Play.Seconds(1);
        Vector3 moved = Play.Player(1).transform.position - start;
        Assert.True(moved.x > 5 && moved.y > 2);
        Assert.Equal(start.x, Play.Player(2).transform.position.x, 1);
        PlayerController pc = Play.Controller(1);
        RaycastHit hit;
        // The ray starts one unit past the player on z and points along +z, so the first collider
        // it hits is the surface behind the player.
        Physics.Raycast(pc.transform.position + new Vector3(0, 0, 1), new Vector3(0, 0, 1), out hit);
        SurfaceController under = hit.collider.gameObject.GetComponent<SurfaceController>();
        Assert.Equal(under.type, pc.currentTerrainType);
        // Resistance and grip must be copied from the current terrain template.
        Assert.Equal(pc.currentTerrainTemplate.resistance, pc.resistance);
        Assert.Equal(pc.currentTerrainTemplate.grip, pc.grip);
    }

    // T6 trail
    [Fact]
    public void MovingPlayerLeavesTrailPointsAndAGapStartsAFreshLine()
    {
        Play.ToRelease();
        Input.SetAxis("joystick1x", 1);
        VectrosityTrail trail = Play.Player(1).transform.Find("trail").gameObject.GetComponent<VectrosityTrail>();
        Play.Seconds(1);
        // Field reads the private trailPoints array and trailIndex by reflection.
        Vector3[] points = Field<Vector3[]>(trail, "trailPoints");
        int index = Field<int>(trail, "trailIndex");
        // After one second of moving right, more than 20 points must be recorded, with the newest
        // point further right than point 1.
        Assert.True(index > 20);
        Assert.True(points[index - 1].x > points[1].x);
        trail.CreateTrailGap();
        Play.Seconds(0.1f);
        // A gap replaces the point array and restarts the index near zero, which begins a new
        // line.
        Assert.NotSame(points, Field<Vector3[]>(trail, "trailPoints"));
        Assert.True(Field<int>(trail, "trailIndex") < 5);
        Play.Finish(1);
        Assert.False(trail.keepGoing);
    }

    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
    }

    // T7 finish and score
    [Fact]
    public void FinishersScoreByPlaceAndTheLastOneIsFrozenAndScoredLast()
    {
        Play.ToRelease();
        Director d = Play.Director;
        // With three points, player 3 (index 2) is one finish from the target. It gets a halo once
        // player 2 finishes, while player 1 does not.
        d.playerScores[2] = 3;
        Play.Finish(2);
        Assert.Null(Play.Player(2));
        Assert.NotNull(Play.Player(3).GetComponent<AboutToWinHalo>());
        Assert.Null(Play.Player(1).GetComponent<AboutToWinHalo>());
        Assert.NotNull(GameObject.Find("raceScoreBackground1"));
        // Players 1 and 4 finish next, which leaves player 3 as the last one: it is frozen, and
        // the isochronous lines appear.
        Play.Finish(1, 4);
        Assert.True(Play.Controller(3).frozen);
        Assert.NotNull(GameObject.Find("isochronousLinesObject"));
        Play.Seconds(1.6f);
        Assert.Equal(new[] { 2, 1, 4, 3 }, d.raceResults);
        // The state stays Race right after scoring, and becomes ScoreOverview only after five more
        // seconds.
        Assert.Equal(new[] { 2, 3, 2, 1 }, d.playerScores);
        Assert.Equal("Race", d.gameState);
        Play.Seconds(5);
        Assert.Equal("ScoreOverview", d.gameState);
        // A second race with two players is run to its first finish. No drawn isochron line may
        // hold a point left at the origin.
        Play.Tap("2players");
        Play.Tap("Return");
        Play.Until(() => Play.Controller(1) && !Play.Controller(1).confinePlayerToStartRegion);
        Play.Seconds(1);
        Play.Finish(1);
        foreach (VectorLine line in GameObject.Find("racethings").GetComponent<IsochronLines>().drawnLines)
            Assert.DoesNotContain(Vector3.zero, line.points3);
    }

    // T8 between races
    [Fact]
    public void AfterTheMenusPlayersPickInReverseOrderAndTheNextRaceCarriesThePicks()
    {
        Play.ToRelease();
        Director d = Play.Director;
        // The finish order 2, 1, 4 makes player 3 last, so the picking order is 3, 4, 1, 2. The
        // menus run in turn: Reflection, then Vision with its screen, then PowerUpSelection, with
        // the Vision screen removed.
        Play.Finish(2, 1, 4);
        Play.Until(() => d.gameState == "Reflection");
        Play.Until(() => d.gameState == "Vision");
        Assert.NotNull(GameObject.Find("VisionScreen(Clone)"));
        Play.Until(() => d.gameState == "PowerUpSelection");
        Assert.Null(GameObject.Find("VisionScreen(Clone)"));
        MenuHandler menu = Play.Base.GetComponent<MenuHandler>();
        // Player 3 nudges the stick right to index 1, and Return confirms it.
        Input.SetAxis("joystick3x", 1);
        Play.Seconds(0.1f);
        Input.SetAxis("joystick3x", 0);
        Play.Tap("Return");
        Assert.Equal(new[] { 1 }, menu.powerUpsChosen);
        Play.Tap("Joystick4Button0");
        // Player 4 has taken index 0 with its button. The right arrow then leaves the selection on
        // 3, which player 1 confirms. Return picks 2 for player 2, giving 1, 0, 3, 2.
        Play.Tap("RightArrow");
        Assert.Equal(3, menu.selectionIndex);
        Play.Tap("Return");
        Play.Tap("Return");
        Assert.Equal(new[] { 1, 0, 3, 2 }, menu.powerUpsChosen);
        Play.Until(() => d.raceNumber == 2);
        // The picks are listed by player number 1 to 4. Player 1 picked 3, and so on. Each
        // controller must hold that exact PowerUp, and the player must carry the script named by
        // it, which is looked up in the Director's assembly.
        int[] picks = { 3, 2, 1, 0 };
        for (int i = 1; i <= 4; i++)
        {
            PowerUp expected = d.tournamentPowerUps[picks[i - 1]];
            Assert.Same(expected, Play.Controller(i).powerUp);
            Assert.NotNull(Play.Player(i).GetComponent(typeof(Director).Assembly.GetType(expected.scriptToAttachToPlayer)));
        }
    }

    // T9 winner
    [Fact]
    public void FirstToTheTargetScoreWinsTheTournamentAndAButtonStartsANewOne()
    {
        Play.ToRelease();
        Director d = Play.Director;
        // Player 1 starts with four points, so finishing first ends the tournament. After 1.6 s
        // every player is gone, and a burst is shown.
        d.playerScores[0] = 4;
        Play.Finish(1);
        Play.Seconds(1.6f);
        Assert.Equal(0, Count("Player"));
        Assert.NotNull(GameObject.Find("playerBurst(Clone)"));
        Play.Until(() => Play.Level == "winner");
        Play.Seconds(0.1f);
        Assert.Equal("Red has defeated them all!", GameObject.Find("winnerNotice").guiText.text);
        // The winner screen uses player 1's template colour for the background. text3 is hidden at
        // first, and text5 is enabled after three seconds.
        Assert.Equal(Play.Settings.playerTemplates[0].color, Camera.main.backgroundColor);
        Assert.False(GameObject.Find("text3").guiText.enabled);
        Play.Seconds(3);
        Assert.True(GameObject.Find("text5").guiText.enabled);
        // A button press from any joystick after the delay goes back to Prepare. The new int[4] is
        // all zeros, so every score must be reset.
        Play.Tap("Joystick3Button0");
        Assert.Equal("Prepare", Play.Level);
        Assert.Equal(new int[4], d.playerScores);
    }

    // T10 keyboard commands
    [Fact]
    public void RebuildWorldRestartsTheTournament()
    {
        Play.ToRelease();
        // rebuildWorld must return to the preparation level with no players, state FirstRace and
        // race number 0.
        Play.Tap("rebuildWorld");
        Assert.Equal("Prepare", Play.Level);
        Assert.Equal(0, Count("Player"));
        Assert.Equal("FirstRace", Play.Director.gameState);
        Assert.Equal(0, Play.Director.raceNumber);
    }

    // T11 debug labels
    [Fact]
    public void DebugLabelsFollowTheirPlayerAndGoWithIt()
    {
        Play.ToRelease();
        // All three kinds of debug label are turned on in one frame.
        Play.Tap("speedometer", "displaypowerups", "stats");
        Input.SetAxis("joystick1x", 1);
        Play.Seconds(0.5f);
        GameObject speedometer = GameObject.FindGameObjectsWithTag("Speedometer").First(l => l.GetComponent<Speedometer>().player == Play.Player(1));
        Vector3 onScreen = Camera.main.WorldToViewportPoint(Play.Player(1).transform.position);
        // Player 1's speedometer x must equal the player's viewport x. Its text is the speed with
        // one decimal place.
        Assert.Equal(onScreen.x, speedometer.transform.position.x, 3);
        Assert.Equal(Play.Controller(1).velocity.magnitude.ToString("F1"), speedometer.guiText.text);
        Assert.All(GameObject.FindGameObjectsWithTag("PowerUpLabel"), l => Assert.Equal("--", l.guiText.text));
        Assert.Equal("Player 2 / Score = 0", GameObject.FindGameObjectsWithTag("Stats")[1].guiText.text);
        Play.Finish(1);
        Play.Seconds(0.1f);
        // When player 1 finishes, its speedometer and power-up label are removed, leaving three of
        // each. Its stats label shows the three points it scored.
        Assert.Equal(3, Count("Speedometer"));
        Assert.Equal(3, Count("PowerUpLabel"));
        Assert.Equal("Player 1 / Score = 3", GameObject.FindGameObjectsWithTag("Stats")[0].guiText.text);
    }

    // T12 fps
    [Fact]
    public void FpsLabelShowsTheMeanFrameRateOrRemovesItself()
    {
        Host.Boot();
        // The fps label is turned on after Host.Boot. After 0.6 s it must show 60.00, and after
        // Play.Boot it must be gone.
        Play.Settings.showFps = true;
        Play.Seconds(0.6f);
        Assert.Equal("60.00", GameObject.Find("fps").guiText.text);
        Play.Boot();
        Assert.Null(GameObject.Find("fps"));
    }

    // T13 twin triggers
    [Fact]
    public void BothTriggersOfOneJoystickRestartTheTournament()
    {
        Play.ToRelease();
        // Unlike the separate taps in the rule tests, both triggers of joystick 2 are pressed in
        // the same frame. This restarts the tournament at Prepare with race number 0.
        Play.Tap("Joystick2Button6", "Joystick2Button7");
        Assert.Equal("Prepare", Play.Level);
        Assert.Equal(0, Play.Director.raceNumber);
    }
}
