// Starts the game through host/ as a run does, and plays it as an input script would: input set
// between frames. The engine stand-in is static, so the tests run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static GameObject Base { get { return GameObject.Find("Base"); } }
    public static Director Director { get { return Base.GetComponent<Director>(); } }
    public static Settings Settings { get { return Base.GetComponent<Settings>(); } }

    // The level loaded, known by the objects that only it holds.
    public static string Level
    {
        get
        {
            return GameObject.Find("racethings") ? "Race" : GameObject.Find("container") ? "Prepare" : GameObject.Find("winnerNotice") ? "winner" : "Main";
        }
    }

    // A fresh engine with level 0 loaded and its first frame run (Director.Start).
    public static void Boot()
    {
        Host.Boot();
        Engine.Frame();
    }

    public static void Seconds(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Frame();
    }

    public static void Until(Func<bool> condition, float maxSeconds = 60)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < maxSeconds * 60, "timed out");
            Engine.Frame();
        }
    }

    // A key or button pressed for one frame and released on the next.
    public static void Tap(params string[] keys)
    {
        foreach (string key in keys)
            Input.SetKey(key, true);
        Engine.Frame();
        foreach (string key in keys)
            Input.SetKey(key, false);
        Engine.Frame();
    }

    // All four players ready in the lobby; returns once the first race has started (players in the
    // start strip, countdown running). With power-ups named, player N gets the N-th of them through
    // the settings' debug assignment.
    public static void ToRace(params string[] powerUps)
    {
        Boot();
        if (powerUps.Length > 0)
        {
            Settings.powerUpDebug = true;
            Settings.powerUpDebugArray = Array.ConvertAll(powerUps, name => Array.FindIndex(Settings.powerUps, p => p.folderName == name));
        }
        Tap("Joystick1Button0", "Joystick2Button0", "Joystick3Button0", "Joystick4Button0");
        Until(() => Director.gameState == "Race");
    }

    // ToRace, then until the fourth countdown click releases the players.
    public static void ToRelease(params string[] powerUps)
    {
        ToRace(powerUps);
        Until(() => !Controller(1).confinePlayerToStartRegion);
    }

    // The named players reach the goal one frame apart, in that order.
    public static void Finish(params int[] order)
    {
        Vector3 goal = GameObject.Find("goal").transform.position;
        foreach (int index in order)
        {
            Player(index).transform.position = new Vector3(goal.x, goal.y, -10);
            Engine.Frame();
        }
    }

    public static GameObject Player(int index)
    {
        return GameObject.Find("player" + index);
    }

    public static PlayerController Controller(int index)
    {
        return Player(index).GetComponent<PlayerController>();
    }
}
