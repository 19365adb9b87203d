/*
 * These tests check individual game rules, branches and edge cases. Each test first resets the
 * game with Play.Boot, Play.ToRace or Play.ToRelease. It then feeds fake input through
 * Input.SetKey, Input.SetAxis and Play.Tap, and runs time forward with Play.Seconds, Play.Until or
 * Engine.Frame. Finally it reads the results back from the Director, the Settings, tagged objects
 * and the components on each player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on, related cases grouped.
public class RuleTests
{
    [Fact]
    public void ShuffleBagGivesEachItemOncePerPassBeforeAnyRepeats()
    {
        Play.Boot();
        ShuffleBag bag = Play.Director.shuffleBag;
        // The bag is cleared first so that only the five items added here, each with weight 1, can
        // be drawn.
        bag.Clear();
        for (int i = 0; i < 5; i++)
            bag.Add(i, 1);
        // HashSet.Add returns false on a duplicate. So each block of five draws must hold all five
        // items before any item repeats, and three passes show this holds again after every
        // refill.
        for (int pass = 0; pass < 3; pass++)
        {
            HashSet<object> drawn = new HashSet<object>();
            for (int i = 0; i < 5; i++)
                Assert.True(drawn.Add(bag.Next()));
        }
    }

    [Fact]
    public void ReturnStartsTheFirstRaceWithAPressInTheSameFrameOrAlone()
    {
        Play.Boot();
        // Button 0 is held down while Return is tapped. After 1.1 s the director must still be in
        // the Race state, so a press in the same frame does not stop the start.
        Input.SetKey("Joystick1Button0", true);
        Play.Tap("Return");
        Input.SetKey("Joystick1Button0", false);
        Play.Seconds(1.1f);
        Assert.Equal("Race", Play.Director.gameState);

        // Return alone, with no other key held, must load the Race level with all four players
        // spawned.
        Play.Boot();
        Play.Tap("Return");
        Assert.Equal("Race", Play.Level);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Player").Length);
    }

    [Fact]
    public void SelectionSkipsTakenPowerUpsAndWrapsAroundFive()
    {
        Play.Boot();
        MenuHandler menu = Play.Base.GetComponent<MenuHandler>();
        // Picks 1 and 2 are taken. So +1 from the start lands on 3, -1 from 3 passes 2 and 1 to
        // reach 0, and a further -1 wraps past the bottom to 4.
        menu.powerUpsChosen.AddRange(new[] { 1, 2 });
        menu.MoveSelection(1);
        Assert.Equal(3, menu.selectionIndex);
        menu.MoveSelection(-1);
        Assert.Equal(0, menu.selectionIndex);
        menu.MoveSelection(-1);
        Assert.Equal(4, menu.selectionIndex);
        // Index 1 is taken here. A move of 0 must still step forward to the next free slot, which
        // is 3.
        menu.selectionIndex = 1;
        menu.MoveSelection(0);
        Assert.Equal(3, menu.selectionIndex);
    }

    [Fact]
    public void UnchosenPowerUpIsSwappedForAFreshOneFromTheSecondRaceOn()
    {
        Play.Boot();
        Director d = Play.Director;
        List<PowerUp> before = d.tournamentPowerUps.ToList();
        // Slot 2 appears nowhere in the active picks, so it is the unused power-up.
        d.activePowerUps = new List<int> { 4, 0, 1, 3 };
        // In race 1 nothing may change, which is why the list must equal the saved copy.
        d.raceNumber = 1;
        d.SwapUnusedPowerUp();
        Assert.Equal(before, d.tournamentPowerUps);
        d.raceNumber = 2;
        d.SwapUnusedPowerUp();
        // From race 2 on, the count stays five and before[2] is gone. The other four keep their
        // order from index 1, which leaves index 0 for the fresh power-up.
        Assert.Equal(5, d.tournamentPowerUps.Count);
        Assert.DoesNotContain(before[2], d.tournamentPowerUps);
        Assert.Equal(new[] { before[0], before[1], before[3], before[4] }, d.tournamentPowerUps.Skip(1));
        // Three players: only the first three slots are picks; one that nobody picked goes.
        Play.Settings.numberOfPlayers = 3;
        before = d.tournamentPowerUps.ToList();
        // The fourth entry, 0, is ignored with three players. The picks 0, 1 and 2 leave 3 and 4
        // unpicked.
        d.activePowerUps = new List<int> { 0, 1, 2, 0 };
        d.SwapUnusedPowerUp();
        // The predicate is tried for i = 3 and i = 4. It passes when removing that index from the
        // saved list gives the new tail, so either of the unpicked slots may be the one swapped
        // out.
        Assert.Contains(new[] { 3, 4 }, i => before.Where((p, j) => j != i).SequenceEqual(d.tournamentPowerUps.Skip(1)));
    }

    [Fact]
    public void HaloMarksPlayersOneFinishFromTheTargetPulsesAndGoesWhenOutOfReach()
    {
        Play.ToRelease();
        // Index 2 is player 3, the one that should get a halo.
        Play.Director.playerScores[2] = 2;
        Play.Director.UpdateHalos();
        Play.Seconds(0.3f);
        AboutToWinHalo halo = Play.Player(3).GetComponent<AboutToWinHalo>();
        Assert.NotNull(halo);
        List<float> radii = new List<float>();
        // The radius is sampled over 30 frames of 1/60 s. A spread above 0.1 shows the halo
        // pulses, and the minimum must stay inside the halo's own limits.
        for (int i = 0; i < 30; i++)
        {
            Play.Seconds(1 / 60f);
            radii.Add(halo.circleScript.radius);
        }
        Assert.InRange(radii.Min(), halo.minRadius, halo.maxRadius);
        Assert.True(radii.Max() - radii.Min() > 0.1f);
        // Once player 1 takes first place, player 3 can no longer reach the target, so the halo
        // must be removed.
        Play.Finish(1);
        Assert.Null(Play.Player(3).GetComponent<AboutToWinHalo>());
    }

    [Fact]
    public void OptimizeLayoutPullsSmallTerrainTowardsTheGoalAndPushesLargeAway()
    {
        Play.ToRace();
        Settings s = Play.Settings;
        float min = s.surfaces.Min(x => x.sizeMin), max = s.surfaces.Max(x => x.sizeMax);
        Vector3 goal = GameObject.Find("goal").transform.position;
        GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
        Vector3[] before = terrain.Select(t => t.transform.position).ToArray();
        Play.Tap("optimizeLayout");
        for (int i = 0; i < terrain.Length; i++)
        {
            float size = terrain[i].GetComponent<BoxCollider>().size.x;
            // The pull is (max/2 - size)/(max - min). For example, with min 2 and max 10, size 2
            // gives 0.375, so the terrain moves 37.5% of the way to the goal's x. Size 10 gives
            // -0.625, which pushes it away.
            float pull = (max / 2 - size) / (max - min);
            Assert.Equal(before[i].x + pull * (goal.x - before[i].x), terrain[i].transform.position.x, 2);
            // Only x may change. z must stay exactly where it was.
            Assert.Equal(before[i].z, terrain[i].transform.position.z);
        }
    }

    [Fact]
    public void CoefficientIsClampedAndUnknownGameColorIsCyan()
    {
        Play.Boot();
        Helpers h = Play.Base.GetComponent<Helpers>();
        // The first value maps linearly from 0..10 onto 100..200, so 5 gives 150. Inputs outside
        // the range clamp to the ends: 50 gives 200 and -5 gives 100.
        Assert.Equal(150, h.GetCoefficient(5, 0, 10, 100, 200));
        Assert.Equal(200, h.GetCoefficient(50, 0, 10, 100, 200));
        Assert.Equal(100, h.GetCoefficient(-5, 0, 10, 100, 200));
        Assert.Equal(Play.Settings.gameColors[0].color, h.GetGameColor("Overlay"));
        Assert.Equal(Color.cyan, h.GetGameColor("missing"));
    }

    [Fact]
    public void PlayersBounceOffTheEdgesAndAreHeldInTheStartStrip()
    {
        Play.ToRace();
        Settings s = Play.Settings;
        Input.SetAxis("joystick1x", 1);
        Play.Seconds(1);
        // Before release, the stick is held right for a second, yet player 1 must stay at least
        // 1.5 units left of this edge, which is computed from the start width and the world width.
        float leftEdge = -0.5f * (1 - 2 * s.playerStartWidth) * s.worldWidth;
        Assert.True(Play.Player(1).transform.position.x <= leftEdge - 1.5f + 0.001f);
        Play.Tap("Return");
        PlayerController pc = Play.Controller(1);
        // After Return releases the players, player 1 is placed 0.1 inside the right edge with the
        // stick still right. It must end up exactly on the edge, to three decimals.
        pc.transform.position = new Vector3(0.5f * s.worldWidth - 0.1f, 0, -10);
        Play.Seconds(0.5f);
        Assert.Equal(0.5f * s.worldWidth, pc.transform.position.x, 3);
        Input.SetAxis("joystick1x", 0);
        Input.SetAxis("joystick1y", -1);
        // Near the bottom edge with the stick pushing down, the player must stay inside and leave
        // with an upward velocity, which is the bounce.
        pc.transform.position = new Vector3(0, -0.5f * s.worldHeight + 0.1f, -10);
        Play.Seconds(0.1f);
        Assert.True(pc.transform.position.y >= -0.5f * s.worldHeight);
        Assert.True(pc.velocity.y > 0);
    }

    [Fact]
    public void SlowTerrainHoldsPlayersSlowerThanSpeedTerrain()
    {
        Play.ToRelease();
        GameObject[] terrain = GameObject.FindGameObjectsWithTag("Terrain");
        Vector3 slow = terrain.First(t => t.GetComponent<SurfaceController>().type == SurfaceType.slow).transform.position;
        Vector3 speed = terrain.First(t => t.GetComponent<SurfaceController>().type == SurfaceType.speed).transform.position;
        Input.SetAxis("joystick1x", 1);
        Input.SetAxis("joystick2x", 1);
        // Players 1 and 2 are pinned back onto their terrain each frame for 120 frames. This way
        // the surface type, not the distance covered, decides their speed.
        for (int i = 0; i < 120; i++)
        {
            Play.Player(1).transform.position = new Vector3(slow.x, slow.y, -10);
            Play.Player(2).transform.position = new Vector3(speed.x, speed.y, -10);
            Engine.Frame();
        }
        Assert.Equal(SurfaceType.slow, Play.Controller(1).currentTerrainType);
        Assert.Equal(SurfaceType.speed, Play.Controller(2).currentTerrainType);
        // Speed terrain must leave player 2 moving more than twice as fast as player 1 on slow
        // terrain.
        Assert.True(Play.Controller(2).velocity.magnitude > 2 * Play.Controller(1).velocity.magnitude);
    }

    [Fact]
    public void KeyboardCommandsChangePlayersLabelsAutopilotAndRelease()
    {
        Play.ToRace();
        Play.Tap("Return");
        Assert.False(Play.Controller(1).confinePlayerToStartRegion);
        // Each tap of speedometer toggles the labels: four on, then none.
        Play.Tap("speedometer");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Speedometer").Length);
        Play.Tap("speedometer");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Speedometer"));
        Play.Tap("I");
        Assert.Equal("Screen: 1280 x 720", GameObject.Find("ScreenInfo").guiText.text);
        Play.Tap("I");
        Assert.Null(GameObject.Find("ScreenInfo"));
        // Only player 4 is checked under autopilot. Its movement over one second must point within
        // 10 degrees of the goal, while player 1, with no input, stays still.
        Play.Tap("autopilot");
        Vector3 start = Play.Player(4).transform.position;
        Play.Seconds(1);
        Vector3 toGoal = GameObject.Find("goal").transform.position - start, moved = Play.Player(4).transform.position - start;
        Assert.True(Vector2.Angle(toGoal, moved) < 10);
        Assert.Equal(0, Play.Controller(1).velocity.magnitude, 3);
        // After switching to two players, Return must leave exactly two tagged players.
        Play.Tap("2players");
        Play.Tap("Return");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
    }

    [Fact]
    public void TriggersPressedInTwoFramesOrWinnerPressesTooEarlyDoNothing()
    {
        Play.ToRelease();
        // Trigger buttons 6 and 7 are tapped in separate frames, so the race must carry on.
        Play.Tap("Joystick1Button6");
        Play.Tap("Joystick1Button7");
        Assert.Equal("Race", Play.Level);
        // Giving index 1 five points lets a single finish by player 2 reach the winner level.
        Play.Director.playerScores[1] = 5;
        Play.Finish(2);
        Play.Until(() => Play.Level == "winner");
        // A press made straight away on the winner level must be ignored. The tournament test
        // shows a press after three seconds does start a new tournament.
        Play.Tap("Joystick1Button0");
        Assert.Equal("winner", Play.Level);
    }

    [Fact]
    public void PowerUpsLockWhileInUseAndSpendOneUseAPress()
    {
        Play.ToRelease("boost", "safa", "cheat", "cheat");
        power_up_boost boost = Play.Player(1).GetComponent<power_up_boost>();
        power_up_safa safa = Play.Player(2).GetComponent<power_up_safa>();
        // Both power-ups start with two uses, so the presses can be counted.
        boost.usesRemaining = safa.usesRemaining = 2;
        Play.Tap("Joystick1Button0", "Joystick2Button0");
        // The second press comes while the boost is still running. Boost therefore spends only one
        // use and adds only one attacher, while safa spends both uses.
        Play.Tap("Joystick1Button0", "Joystick2Button0");
        Assert.Single(Play.Player(1).GetComponents<SpeedAdjustAttacher>());
        Assert.Equal(1, boost.usesRemaining);
        Assert.Equal(0, safa.usesRemaining);
        // After 1.6 s the boost has ended. The third press spends the last use and still leaves a
        // single attacher, whose maxAdjust is 4.
        Play.Seconds(1.6f);
        Assert.False(boost.beingUsedRightNow);
        Play.Tap("Joystick1Button0");
        Assert.Equal(0, boost.usesRemaining);
        Assert.Single(Play.Player(1).GetComponents<SpeedAdjustAttacher>());
        Assert.Equal(4f, Play.Player(1).GetComponent<SpeedAdjustAttacher>().maxAdjust);
    }
}
