// One test per power-up job (JOBS.md, P1-P20): each starts a race through Play, presses the
// action button through Input and checks the result that the job's row names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test boots a fresh engine through Play and hands power-ups by player order, so player 1
/// gets the first name given. Each test ends by asserting that Engine.errors is empty, so any error
/// logged during the run fails it even when every other check passed.
/// </summary>
public class PowerUpTests
{
    // P1 blast
    [Fact]
    public void BlastPushesOtherPlayersAwayHarderTheNearer()
    {
        // Only player 1 holds blast. Players 2 to 4 get cheat, which the cheat test shows only
        // lets a player leave the start strip early.
        Play.ToRelease("blast", "cheat", "cheat", "cheat");
        Play.Tap("Joystick1Button0");
        // The test takes player 2 as the nearer player and player 4 as the farther one. Comparing
        // their speeds checks that the push falls off with distance from player 1.
        Vector2 near = Play.Controller(2).velocity, far = Play.Controller(4).velocity;
        Assert.True(near.y < 0 && far.y < 0, "pushed down, away from player 1");
        Assert.True(near.magnitude > far.magnitude);
        // The user of the blast gets no push, and its velocity stays exactly zero.
        Assert.Equal(Vector2.zero, Play.Controller(1).velocity);
        Assert.NotNull(GameObject.Find("BlastCircle(Clone)"));
        // One second later a second press must not push again. By then player 2's speed from the
        // first blast has dropped, so a magnitude under 1 shows that nothing new was applied.
        Play.Seconds(1);
        Play.Tap("Joystick1Button0");
        Assert.True(Play.Controller(2).velocity.magnitude < 1, "one use only");
        Assert.Empty(Engine.errors);
    }

    // P2 blindfold
    [Fact]
    public void BlindfoldShowsAScreenForItsDurationThenFadesItOut()
    {
        Play.ToRelease("blindfold", "cheat", "cheat", "cheat");
        Play.Tap("Joystick1Button0");
        GameObject screen = GameObject.Find("Screen(Clone)");
        Assert.NotNull(screen.GetComponent<screen_behaviour>());
        // Seconds rounds to whole frames at 60 a second, so this is 234 frames, just inside the 4
        // s duration. The next call adds 30 more, for 4.4 s in all, by which time the fade must
        // have finished.
        Play.Seconds(3.9f);
        // The == check goes through UnityEngine.Object's equality, which reports a destroyed
        // object as null while the reference itself stays set. Assert.Null would look only at the
        // reference.
        Assert.True(screen != null, "still shown within the 4 s");
        Play.Seconds(0.5f);
        Assert.True(screen == null, "faded out and removed");
        Assert.Empty(Engine.errors);
    }

    // P3 boost
    [Fact]
    public void BoostMultipliesEngineForceFourTimesEasingBackOverASecond()
    {
        Play.ToRelease("boost", "cheat", "cheat", "cheat");
        Play.Seconds(0.6f); // the countdown's last circle is gone
        // Players 1 and 2 both steer right at full stick. Player 2 drives the same way without the
        // boost, so it serves as the baseline speed.
        Input.SetAxis("joystick1x", 1f);
        Input.SetAxis("joystick2x", 1f);
        Play.Tap("Joystick1Button0");
        SpeedAdjustAttacher boost = Play.Player(1).GetComponent<SpeedAdjustAttacher>();
        // Read just after the press, the multiplier sits near its 4x peak. The 3.8 floor leaves
        // room for the easing that the tap's two frames have already begun.
        Assert.InRange(boost.speedAdjustVal, 3.8f, 4f);
        Assert.True((GameObject.Find("CircleDrawer(Clone)").transform.position - Play.Player(1).transform.position).magnitude < 2);
        Play.Seconds(0.15f);
        // After 9 more frames, player 1 must move right more than 2.5 times as fast as player 2.
        Assert.True(Play.Controller(1).velocity.x > 2.5f * Play.Controller(2).velocity.x);
        Play.Seconds(0.35f);
        // About half a second after the press, the multiplier must lie between 2 and 3. For
        // example, a linear ease from 4 to 1 over one second would give 2.5 here.
        Assert.InRange(boost.speedAdjustVal, 2f, 3f);
        Play.Seconds(0.6f);
        // About 1.1 s after the press, the attacher has removed itself from the player.
        Assert.Null(Play.Player(1).GetComponent<SpeedAdjustAttacher>());
        Assert.Empty(Engine.errors);
    }

    // P4 buffalo
    [Fact]
    public void BuffaloIsHeavierWiderAndScalesGripAndResistanceOnEachTerrainChange()
    {
        // ToRace rather than ToRelease, so the first checks run while the players are still held
        // in the start strip.
        Play.ToRace("buffalo", "cheat", "cheat", "cheat");
        Play.Seconds(0.1f);
        PlayerController buffalo = Play.Controller(1), other = Play.Controller(2);
        Assert.Equal(1.8f, buffalo.mass);
        Assert.True(buffalo.engineForce > 1000 * other.engineForce);
        // The last argument of Assert.Equal on floats is the number of decimal places compared.
        // The buffalo's core is 1.5 times as wide as player 2's.
        Assert.Equal(1.5f * Core(2).localScale.x, Core(1).localScale.x, 4);
        Assert.Equal(other.grip * 0.00001f, buffalo.grip, 8);
        Assert.Equal(other.resistance * 0.15f, buffalo.resistance, 5);
        // After the release and 6 more frames the buffalo stands on neutral terrain. Grip and
        // resistance are checked again after this terrain change and must keep the same ratios to
        // player 2.
        Play.Until(() => !buffalo.confinePlayerToStartRegion);
        Play.Seconds(0.1f);
        Assert.Equal(SurfaceType.neutral, buffalo.currentTerrainType);
        Assert.Equal(other.grip * 0.00001f, buffalo.grip, 8);
        Assert.Equal(other.resistance * 0.15f, buffalo.resistance, 5);
        Assert.Empty(Engine.errors);
    }

    // P5 bushwhacker
    [Fact]
    public void BushwhackerBombTurnsTheTerrainUnderItAndTouchingTerrainOfThatTypeNeutral()
    {
        Play.ToRelease("bushwhacker", "cheat", "cheat", "cheat");
        power_up_bushwhacker bushwhacker = Play.Player(1).GetComponent<power_up_bushwhacker>();
        // The slow patches are counted before the bomb lands, so the count afterwards can show how
        // many turned.
        int slowBefore = Count(SurfaceType.slow);
        Input.SetAxis("joystick1x", 1f);
        // Holding the button for 60 frames shows the aim line. Letting go, with the stick centred
        // again, is what launches the bomb that is looked up below.
        Input.SetKey("Joystick1Button0", true);
        Play.Seconds(1);
        Assert.True(bushwhacker.drawTargetLine, "aim line shown while held");
        Input.SetKey("Joystick1Button0", false);
        Input.SetAxis("joystick1x", 0f);
        Engine.Frame();
        Assert.False(bushwhacker.drawTargetLine);
        GameObject bomb = GameObject.Find("bushbombwrapper(Clone)");
        // Waits at most 3 s (180 frames) for the bomb to be over slow terrain, so the detonation
        // has a slow patch to turn.
        Play.Until(() => Under(bomb.transform.position)?.type == SurfaceType.slow, 3);
        SurfaceController hit = Under(bomb.transform.position);
        // A second press detonates the bomb in flight.
        Play.Tap("Joystick1Button0");
        Play.Seconds(0.2f);
        Assert.True(bomb == null);
        Assert.Equal(SurfaceType.neutral, hit.type);
        // Slow patches that touch the hit one turn too, so the count falls by more than the single
        // patch under the bomb.
        Assert.True(Count(SurfaceType.slow) < slowBefore - 1, "touching slow terrain turned too");
        LaunchesAgainAfterItsShotLeavesTheWorld(bushwhacker, "bushbombwrapper(Clone)");
        Assert.Empty(Engine.errors);
    }

    // P6 cheat
    [Fact]
    public void CheatLetsThePlayerLeaveTheStartStripBeforeTheRelease()
    {
        Play.ToRace("cheat", "blast", "blast", "blast"); // the others get no CheatStart
        // This is the right edge of the start strip in world x. For example, with playerStartWidth
        // 0.1 and worldWidth 100 it is -0.5 * 0.8 * 100 = -40.
        float stripEdge = -0.5f * (1 - 2 * Play.Settings.playerStartWidth) * Play.Settings.worldWidth;
        Input.SetAxis("joystick1x", 1f);
        Input.SetAxis("joystick2x", 1f);
        // 288 frames is still before the countdown releases player 2, as the next assert confirms.
        Play.Seconds(4.8f);
        Assert.True(Play.Controller(2).confinePlayerToStartRegion, "not yet released");
        Assert.True(Play.Player(2).transform.position.x < stripEdge);
        // Player 1, with cheat, has driven more than 5 units past the edge that still holds player
        // 2.
        Assert.True(Play.Player(1).transform.position.x > stripEdge + 5);
        Assert.Empty(Engine.errors);
    }

    // P7 gust
    [Fact]
    public void GustBlowsEveryPlayerAlongTheFacingAndCountsTheUseWhenItEnds()
    {
        Play.ToRelease("gust", "cheat", "cheat", "cheat");
        // One frame of down stick points player 1 down, and the gust blows along that facing. The
        // stick is centred again before the press so that player 1 does not drive.
        Input.SetAxis("joystick1y", -1f);
        Engine.Frame();
        Input.SetAxis("joystick1y", 0f);
        Vector3 start = Play.Player(3).transform.position;
        power_up_gust gust = Play.Player(1).GetComponent<power_up_gust>();
        Play.Tap("Joystick1Button0");
        Play.Seconds(0.5f);
        float early = Play.Controller(3).velocity.y;
        Assert.True(early < 0 && Play.Controller(2).velocity.y < 0 && Play.Controller(4).velocity.y < 0, "blown down");
        // Half a second in, the gust is still blowing and its use is not yet counted, so 1
        // remains.
        Assert.Equal(1, gust.usesRemaining);
        Play.Seconds(0.7f);
        // 1.2 s after the press, player 3 still moves down but more slowly than at 0.5 s, because
        // the gust is fading.
        Assert.True(Play.Controller(3).velocity.y > early, "fading out");
        Play.Seconds(0.5f);
        // By 1.7 s the gust has ended and the use is counted.
        Assert.Equal(0, gust.usesRemaining);
        Vector3 moved = Play.Player(3).transform.position - start;
        // Player 3 has no stick input of its own. It moved more than 5 units down and less than
        // 0.01 sideways, so the push follows player 1's facing.
        Assert.True(moved.y < -5 && Math.Abs(moved.x) < 0.01f);
        Assert.Empty(Engine.errors);
    }

    // P8 ice skates
    [Fact]
    public void IceSkatesRaiseGripOnSlideWithACircleThatGoesElsewhere()
    {
        Play.ToRelease("ice_skates", "cheat", "cheat", "cheat");
        Vector3 slide = PointOn(SurfaceType.slide);
        // Players 1 and 2 stand on the same slide patch, so player 2 gives the grip without skates
        // to compare with.
        Play.Player(1).transform.position = slide;
        Play.Player(2).transform.position = slide;
        Play.Seconds(0.1f);
        Assert.Equal(SurfaceType.slide, Play.Controller(1).currentTerrainType);
        Assert.Equal(Play.Controller(2).grip * 1.35f, Play.Controller(1).grip, 5);
        Assert.NotNull(Play.Player(1).GetComponent<SurroundWithDottedCircle>());
        // On speed terrain the skates no longer apply, and the dotted circle must be gone.
        Play.Player(1).transform.position = PointOn(SurfaceType.speed);
        Play.Seconds(0.1f);
        Assert.Null(Play.Player(1).GetComponent<SurroundWithDottedCircle>());
        Assert.Empty(Engine.errors);
    }

    // P9 impostor
    [Fact]
    public void ImpostorSwapsPlacesWithTheNearestRivalAfterTheCountdown()
    {
        Play.ToRelease("impostor", "cheat", "cheat", "cheat");
        power_up_impostor impostor = Play.Player(1).GetComponent<power_up_impostor>();
        // Three uses, so one can be spent here and another started near the end.
        impostor.usesRemaining = 3;
        Vector3 me = Play.Player(1).transform.position, rival = Play.Player(2).transform.position;
        int lines = TrailLines();
        // Holding the button for half a second picks the target, marked by a star on player 2, the
        // nearest rival.
        Input.SetKey("Joystick1Button0", true);
        Play.Seconds(0.5f);
        Input.SetKey("Joystick1Button0", false);
        Engine.Frame();
        float released = Time.time;
        Assert.NotNull(Play.Player(2).transform.Find("star2Prefab(Clone)"));
        // After the hold and this tap, one use is spent, taking the count from 3 to 2.
        Play.Tap("Joystick1Button0");
        Assert.Equal(2, impostor.usesRemaining);
        Play.Until(() => Play.Player(1).transform.position != me, 5);
        // The swap must come 3 s after the release, within 0.1 s either way (six frames).
        Assert.InRange(Time.time - released, 2.9f, 3.1f);
        // The positions are exchanged exactly: player 1 takes player 2's spot and player 2 takes
        // player 1's.
        Assert.Equal(rival, Play.Player(1).transform.position);
        Assert.Equal(me, Play.Player(2).transform.position);
        Assert.Null(Play.Player(2).transform.Find("star2Prefab(Clone)"));
        Play.Seconds(0.1f);
        // Each moved player's trail breaks at the jump, so two fresh trail lines start.
        Assert.Equal(lines + 2, TrailLines());
        Play.Seconds(0.5f);
        // A further swap is started. The rival that now carries the star then finishes the race,
        // and player 1 must still be where it was 3.5 s later. First throws if no rival has a
        // star, which fails the test.
        Play.Tap("Joystick1Button0");
        Vector3 at = Play.Player(1).transform.position;
        Play.Finish(new[] { 2, 3, 4 }.First(i => Play.Player(i).transform.Find("star2Prefab(Clone)") != null));
        Play.Seconds(3.5f);
        Assert.Equal(at, Play.Player(1).transform.position);
        Assert.Empty(Engine.errors);
    }

    // P10 missile
    [Fact]
    public void MissileRecoilsOnLaunchAndItsDetonationPushesPlayersByDistance()
    {
        Play.ToRelease("missile", "cheat", "cheat", "cheat");
        // Held, then released: as with the bushwhacker, the release is what launches.
        Input.SetKey("Joystick1Button0", true);
        Play.Seconds(0.5f);
        Input.SetKey("Joystick1Button0", false);
        Engine.Frame();
        GameObject missile = GameObject.Find("MissileWrapper2(Clone)");
        Assert.True(Play.Controller(1).velocity.y < 0, "recoil opposite the facing (up)");
        Assert.Equal(Vector2.zero, Play.Controller(2).velocity);
        Play.Seconds(0.3f);
        // 18 frames after launch, the missile is more than 10 units above player 1.
        Assert.True(missile.transform.position.y > Play.Player(1).transform.position.y + 10);
        // This press detonates the missile in flight. Players 2 and 4 are then pushed down, player
        // 2 harder as the nearer one.
        Play.Tap("Joystick1Button0");
        Assert.True(missile == null);
        Vector2 near = Play.Controller(2).velocity, far = Play.Controller(4).velocity;
        Assert.True(near.y < 0 && far.y < 0, "pushed down, away from the blast");
        Assert.True(near.magnitude > far.magnitude);
        power_up_missile missileUp = Play.Player(1).GetComponent<power_up_missile>();
        // No uses remain after the one launch, before the helper sets two more.
        Assert.Equal(0, missileUp.usesRemaining);
        LaunchesAgainAfterItsShotLeavesTheWorld(missileUp, "MissileWrapper2(Clone)");
        Assert.Empty(Engine.errors);
    }

    // P11 pacman
    [Fact]
    public void PacmanLeavesTheTopAndComesBackAtTheBottomWithATrailGap()
    {
        Play.ToRelease("pacman", "cheat", "cheat", "cheat");
        // Players 1 and 2 both drive up, but only player 1 has pacman.
        Input.SetAxis("joystick1y", 1f);
        Input.SetAxis("joystick2y", 1f);
        int lines = TrailLines();
        // Leaving the top brings player 1 back with negative y, within 2 units of the bottom edge.
        // For example, with worldHeight 100 that is between -50 and -48.
        Play.Until(() => Play.Player(1).transform.position.y < 0, 5);
        float bottom = Play.Player(1).transform.position.y;
        Assert.InRange(bottom, -0.5f * Play.Settings.worldHeight, -0.5f * Play.Settings.worldHeight + 2);
        Play.Seconds(0.5f);
        // The wrap breaks the trail, so exactly one fresh trail line starts.
        Assert.Equal(lines + 1, TrailLines());
        Assert.True(Play.Player(1).transform.position.y > bottom, "driving on up from the bottom");
        // Player 2, without pacman, stays in the top of the world, between y 40 and the top edge,
        // rather than wrapping.
        Assert.InRange(Play.Player(2).transform.position.y, 40f, 0.5f * Play.Settings.worldHeight);
        Assert.Empty(Engine.errors);
    }

    // P12 remi
    [Fact]
    public void RemiEngineForceRisesAsTheNearestRivalGetsCloser()
    {
        Play.ToRelease("remi", "cheat", "cheat", "cheat");
        // One extra frame lets the multiplier be worked out while the rivals are still close at
        // the start.
        Engine.Frame();
        float near = Play.Controller(1).forceMultiplier;
        Assert.InRange(near, 1.3f, 1.4f);
        Input.SetAxis("joystick1x", 1f);
        // 90 frames of full right stick take player 1 more than 30 units from player 2, whose
        // stick stays centred.
        Play.Seconds(1.5f);
        Input.SetAxis("joystick1x", 0f);
        Assert.True(Vector3.Distance(Play.Player(1).transform.position, Play.Player(2).transform.position) > 30);
        float far = Play.Controller(1).forceMultiplier;
        // Far away, the multiplier must be at least 0.95 and at least 0.05 below the near value.
        Assert.InRange(far, 0.95f, near - 0.05f);
        Assert.Empty(Engine.errors);
    }

    // P13 safa
    [Fact]
    public void SafaDragsTheGoalTowardsThePlayer()
    {
        Play.ToRelease("safa", "cheat", "cheat", "cheat");
        Transform goal = GameObject.FindWithTag("Goal").transform;
        Vector3 before = goal.position;
        float distance = Vector3.Distance(goal.position, Play.Player(1).transform.position);
        Play.Tap("Joystick1Button0");
        Play.Seconds(2);
        // Two seconds after the press, the goal is more than 5 units nearer player 1. Only its x
        // and y move; its z must stay the same.
        Assert.True(Vector3.Distance(goal.position, Play.Player(1).transform.position) < distance - 5);
        Assert.True(goal.position.y > before.y, "towards player 1, above the goal");
        Assert.Equal(before.z, goal.position.z);
        Assert.Empty(Engine.errors);
    }

    // P14 shinobi
    [Fact]
    public void ShinobiJumpsUpTheScreenOrDownWhenTheStickPointsDown()
    {
        Play.ToRelease("shinobi", "shinobi", "cheat", "cheat");
        // Player 2 holds the stick down and player 1's stick stays centred, so player 1 jumps up
        // and player 2 jumps down.
        Input.SetAxis("joystick2y", -1f);
        Engine.Frame();
        float y1 = Play.Player(1).transform.position.y, y2 = Play.Player(2).transform.position.y;
        Play.Tap("Joystick1Button0", "Joystick2Button0");
        // Each jump covers about 15 units: 14 to 16 up for player 1, and 14 to 16 down for player
        // 2.
        Assert.InRange(Play.Player(1).transform.position.y - y1, 14f, 16f);
        Assert.InRange(Play.Player(2).transform.position.y - y2, -16f, -14f);
        Assert.Empty(Engine.errors);
    }

    // P15 stun gun
    [Fact]
    public void StunGunFiresThreeHomingShotsThatSlowTheRivalTheyHitButNeverTheFirer()
    {
        Play.ToRelease("stun_gun", "cheat", "cheat", "cheat");
        Input.SetAxis("joystick1y", -1f);
        Play.Seconds(0.2f);
        Input.SetAxis("joystick1y", 1f); // turned round: the aim still points down, through the firer
        Engine.Frame();
        Input.SetAxis("joystick1y", 0f);
        Play.Tap("Joystick1Button0");
        // The first shot is found by its tag.
        GameObject shot = GameObject.FindWithTag("StunGunProjectile");
        Vector2 toRival = Play.Player(2).transform.position - shot.transform.position;
        Vector2 heading = shot.GetComponent<stunGunProjectileBehaviour>().direction;
        // The shot's heading points more toward player 2 than its forward axis does, so it is
        // turning toward the rival.
        Assert.True(Vector2.Angle(heading, toRival) < Vector2.Angle(shot.transform.forward, toRival), "homing in");
        HashSet<GameObject> shots = new HashSet<GameObject> { shot };
        // Later shots appear after the first, and a shot may be gone once it hits. Collecting over
        // 30 frames into a set keeps every shot seen, each counted once.
        for (int frame = 0; frame < 30; frame++)
        {
            shots.UnionWith(GameObject.FindGameObjectsWithTag("StunGunProjectile"));
            Engine.Frame();
        }
        Assert.Equal(3, shots.Count);
        SpeedAdjustAttacher slow = Play.Player(2).GetComponent<SpeedAdjustAttacher>();
        Assert.True(slow.maxAdjust == 0.05f && slow.speedAdjustVal < 0.5f, "slowed");
        // The aim points back through the firer, yet player 1 must get no slowing attacher.
        Assert.Null(Play.Player(1).GetComponent<SpeedAdjustAttacher>());
        DrawLine reload = Play.Player(1).GetComponent<power_up_stun_gun>().reloadDrawLine;
        // The reload bar's two ends differ, so it has started to grow.
        Assert.True(reload != null && reload.to != reload.from, "a reload bar growing");
        Assert.Empty(Engine.errors);
    }

    // P16 stupify
    [Fact]
    public void StupifyFreezesOtherPlayersInputForFourSecondsWithMarkers()
    {
        Play.ToRelease("stupify", "cheat", "cheat", "cheat");
        Play.Tap("Joystick1Button0");
        // Players 1 and 2 both push right after the press, but only player 1 should move.
        Input.SetAxis("joystick1x", 1f);
        Input.SetAxis("joystick2x", 1f);
        Play.Seconds(1);
        Assert.True(Play.Controller(1).velocity.x > 0);
        Assert.Equal(0f, Play.Controller(2).velocity.x);
        Assert.NotNull(Play.Player(2).transform.Find("marker(Clone)"));
        Assert.NotNull(Play.Player(4).transform.Find("marker(Clone)"));
        // This makes 4.1 s of frames since the press, plus the tap's second frame, which is past
        // the 4 s freeze. Player 2 moves again and its marker is gone.
        Play.Seconds(3.1f);
        Assert.True(Play.Controller(2).velocity.x > 0, "released after 4 s");
        Assert.Null(Play.Player(2).transform.Find("marker(Clone)"));
        Assert.Empty(Engine.errors);
    }

    // P17 tar bomb
    [Fact]
    public void TarBombLaysASlowPatchWhereTheBombIs()
    {
        Play.ToRelease("tar_bomb", "cheat", "cheat", "cheat");
        Play.Tap("Joystick1Button0");
        GameObject bomb = GameObject.Find("TarBombWrapper(Clone)");
        Play.Seconds(0.3f);
        Vector3 at = bomb.transform.position;
        Assert.True(at.y > Play.Player(1).transform.position.y + 10, "launched along the facing (up)");
        Play.Tap("Joystick1Button0");
        // The last object tagged Terrain is taken as the patch the bomb laid.
        GameObject patch = GameObject.FindGameObjectsWithTag("Terrain").Last();
        Assert.Equal(SurfaceType.slow, patch.GetComponent<SurfaceController>().type);
        // The patch is compared in x and y only, against the bomb's place read before the
        // detonating tap.
        Assert.Equal(new Vector2(at.x, at.y), (Vector2)patch.transform.position);
        // The ray at that point finds slow terrain, so the new patch lies on top of whatever was
        // there.
        Assert.Equal(SurfaceType.slow, Under(at).type);
        Assert.True(bomb == null);
        LaunchesAgainAfterItsShotLeavesTheWorld(Play.Player(1).GetComponent<power_up_tar_bomb>(), "TarBombWrapper(Clone)");
        Assert.Empty(Engine.errors);
    }

    // P18 tar shoes
    [Fact]
    public void TarShoesCutResistanceOnSlowTerrainAndShowACircle()
    {
        Play.ToRelease("tar_shoes", "cheat", "cheat", "cheat");
        Vector3 slow = PointOn(SurfaceType.slow);
        Play.Player(1).transform.position = slow;
        Play.Player(2).transform.position = slow;
        Play.Seconds(0.1f);
        Assert.Equal(SurfaceType.slow, Play.Controller(1).currentTerrainType);
        // On slow terrain, resistance is 0.539 times player 2's.
        Assert.Equal(Play.Controller(2).resistance * 0.539f, Play.Controller(1).resistance, 5);
        Assert.NotNull(Play.Player(1).GetComponent<SurroundWithDottedCircle>());
        Assert.Empty(Engine.errors);
    }

    // P19 timestretch
    [Fact]
    public void TimestretchSlowsGameTimeForItsDurationThenRestoresIt()
    {
        Play.ToRelease("time_stretch", "cheat", "cheat", "cheat");
        Play.Tap("Joystick1Button0");
        GameObject overlay = GameObject.Find("Screen(Clone)");
        Assert.NotNull(overlay.GetComponent<ts_behaviour>());
        Assert.Equal(0.3f, Time.timeScale);
        // Seconds counts frames at 60 a second whatever Time.timeScale is. So 348 frames after the
        // press the scale is still 0.3, and 24 frames later it is back to 1, which puts the
        // stretch at about 6 real seconds.
        Play.Seconds(5.8f);
        Assert.Equal(0.3f, Time.timeScale);
        Play.Seconds(0.4f);
        Assert.Equal(1f, Time.timeScale);
        Play.Seconds(0.5f);
        // The overlay is removed after the scale is restored.
        Assert.True(overlay == null, "overlay removed");
        Assert.Empty(Engine.errors);
    }

    // P20 trinity
    [Fact]
    public void TrinitySplitsThePlayerInThreeAndKeepsTheOneNearestTheGoal()
    {
        Play.ToRelease("trinity", "cheat", "cheat", "cheat");
        // Player 1 drives up for 18 frames before the split, then stops.
        Input.SetAxis("joystick1y", 1f);
        Play.Seconds(0.3f);
        Input.SetAxis("joystick1y", 0f);
        Play.Tap("Joystick1Button0");
        Play.Seconds(1);
        // Racers gathers every Player-tagged object with index 1, so all three copies count. Their
        // y values are sorted from lowest to highest.
        float[] ys = Racers(1).Select(r => r.transform.position.y).OrderBy(y => y).ToArray();
        Assert.Equal(3, ys.Length);
        // Each copy is more than 3 units from the next, so the split pushed them apart.
        Assert.True(ys[1] - ys[0] > 3 && ys[2] - ys[1] > 3, "pushed apart");
        Input.SetAxis("joystick1y", -1f); // all three racers answer the stick: the top one comes nearest
        Play.Seconds(0.3f);
        Input.SetAxis("joystick1y", 0f);
        Play.Seconds(0.7f);
        Vector3 goal = GameObject.FindWithTag("Goal").transform.position;
        // The copy nearest the goal is picked at this point, 2 s after the split.
        GameObject nearest = Racers(1).OrderBy(r => Vector3.Distance(r.transform.position, goal)).First();
        // About 12.5 s after the split (1 + 0.3 + 0.7 + 10.5), only the copy picked above is left.
        Play.Seconds(10.5f);
        Assert.Equal(new[] { nearest }, Racers(1));
        Assert.Empty(Engine.errors);
    }

    // With two more uses, a shot left to fly out of the world frees the power-up for the next launch.
    private static void LaunchesAgainAfterItsShotLeavesTheWorld(UserActivatedPowerUp powerUp, string shot)
    {
        // Two uses: one for a shot left to fly out, and one more to show that the launcher works
        // again after it.
        powerUp.usesRemaining = 2;
        Play.Seconds(0.6f);
        Play.Tap("Joystick1Button0");
        // Waits at most 5 s for the shot to leave the world and disappear.
        Play.Until(() => GameObject.Find(shot) == null, 5);
        Play.Tap("Joystick1Button0");
        Assert.NotNull(GameObject.Find(shot));
        // After both launches, every use is spent.
        Assert.Equal(0, powerUp.usesRemaining);
    }

    // The surface that the player's downward ray finds at that point.
    private static SurfaceController Under(Vector3 point)
    {
        RaycastHit hit;
        // Casts along +z from z = -9 at the point's x and y, ignoring the point's own z. For
        // example, (3, 4, -10) casts from (3, 4, -9).
        if (!Physics.Raycast(new Vector3(point.x, point.y, -9), new Vector3(0, 0, 1), out hit))
            return null;
        // The nearest collider hit. If its object carries no SurfaceController, the result is
        // null.
        return hit.collider.gameObject.GetComponent<SurfaceController>();
    }

    // A point inside the world where the ray finds a terrain patch of that type.
    private static Vector3 PointOn(SurfaceType type)
    {
        foreach (GameObject terrain in GameObject.FindGameObjectsWithTag("Terrain"))
        {
            // Each patch is tried at its centre. The world-bounds check drops patches outside the
            // playing area, and the ray check drops centres where another collider lies nearer
            // along the ray.
            Vector3 p = new Vector3(terrain.transform.position.x, terrain.transform.position.y, -10);
            if (terrain.GetComponent<SurfaceController>().type == type && Play.Settings.worldBounds.Contains(p) && Under(p)?.gameObject == terrain)
                return p;
        }
        // Thrown when no patch qualifies, which fails the calling test.
        throw new InvalidOperationException("no " + type + " terrain to stand on");
    }

    private static int Count(SurfaceType type)
    {
        return GameObject.FindGameObjectsWithTag("Terrain").Count(t => t.GetComponent<SurfaceController>().type == type);
    }

    private static GameObject[] Racers(int index)
    {
        // Every Player-tagged object with that index, so the trinity copies are counted with the
        // original.
        return GameObject.FindGameObjectsWithTag("Player").Where(p => p.GetComponent<PlayerController>().index == index).ToArray();
    }

    private static Transform Core(int index)
    {
        // The child named Cylinder, whose scale the buffalo test compares.
        return Play.Player(index).transform.Find("Cylinder");
    }

    // Trail lines drawn so far; a trail gap starts a fresh one.
    private static int TrailLines()
    {
        // Trail lines are untagged objects named TrailVectorLine, so they are counted by name
        // among the Untagged objects.
        return GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "TrailVectorLine");
    }
}
