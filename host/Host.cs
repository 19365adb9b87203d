// The start: does the engine player's part and no more. It registers the prefabs, clips and
// materials that src/ loads and the four levels with their objects (built in code with the
// plainest values that work, standing in for the scenes and prefab files that the repository
// lacks), then loads level 0. The game's own classes do everything else.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Made by RegisterResources and read by Configure, so the templates must exist before level
    /// Main is built; Boot keeps that order.
    /// </summary>
    static GameObject labelPrefab;
    static GameObject menuTextPrefab;

    // Registers the levels and resources on a fresh engine and loads level 0.
    public static void Boot()
    {
        // This clears the levels too, so the AddLevel calls below are numbered from 0 even when
        // Boot runs again.
        Engine.Reset();
        Screen.width = 1280;
        Screen.height = 720;
        // Everything made in RegisterResources becomes a template. It stays out of the scene and
        // gets no Awake or messages, so only its clones from Instantiate run.
        Engine.MakeTemplates(RegisterResources);
        // Registration order gives the level numbers: Main 0, Prepare 1, Race 2, winner 3.
        Engine.AddLevel("Main", BuildMain);
        Engine.AddLevel("Prepare", BuildPrepare);
        Engine.AddLevel("Race", () => new GameObject("racethings").AddComponent<IsochronLines>());
        Engine.AddLevel("winner", BuildWinner);
        Engine.LoadFirstLevel();
    }

    static GameObject Prefab(string path, params Type[] components)
    {
        // The object is named after the last path part, so "prefabs/circle/CircleDrawer" gives
        // "CircleDrawer"; a path without '/' keeps its whole text.
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        foreach (Type type in components)
            go.AddComponent(type);
        Resources.Register(path, go);
        return go;
    }

    // A clip of that length that may drive one float field of a script and ends with a message.
    static AnimationClip Clip(float length, string endMessage, Type type = null, string field = null, float from = 0, float to = 0)
    {
        AnimationClip clip = new AnimationClip();
        // field is read only when type is given; without a type the clip sets nothing.
        if (type != null)
            clip.SetCurve("", type, field, AnimationCurve.Linear(0, from, length, to));
        // The message is timed at the clip's end, so it is sent on the frame the clip finishes.
        if (endMessage != null)
            clip.AddEvent(new AnimationEvent { functionName = endMessage, time = length });
        return clip;
    }

    static GameObject Animated(GameObject go, params (string name, AnimationClip clip)[] clips)
    {
        // Only named clips are added and the default clip stays null, so these play only when a
        // script calls Play with the name.
        Animation animation = go.AddComponent<Animation>();
        foreach ((string name, AnimationClip clip) in clips)
            animation.AddClip(clip, name);
        return go;
    }

    static void RegisterResources()
    {
        labelPrefab = new GameObject("label");
        labelPrefab.AddComponent<GUIText>();
        menuTextPrefab = new GameObject("menuTextCenteredStyle1");
        menuTextPrefab.AddComponent<GUIText>();

        GameObject circle = Prefab("prefabs/circle/CircleDrawer", typeof(LineRenderer), typeof(DrawExpandingCircle));
        circle.GetComponent<DrawExpandingCircle>().degreesPerSegment = 10;
        // The default clip, unlike the named ones, plays by itself once the object starts.
        // radialScale goes from 0 to 1 in 0.5 s (0.5 at 0.25 s), then HasFinished is sent.
        circle.AddComponent<Animation>().clip = Clip(0.5f, "HasFinished", typeof(DrawExpandingCircle), "radialScale", 0, 1);
        foreach (string path in new[] { "prefabs/barrierdestroy", "prefabs/playerBurst", "power_ups/trinity/playerBurst", "power_ups/bushwhacker/implodeBurst" })
            Prefab(path, typeof(ParticleSystem), typeof(MeshRenderer));
        Prefab("power_ups/stun_gun/hitExplosion");
        Prefab("prefabs/terrainSplat", typeof(ParticleSystem), typeof(MeshRenderer), typeof(terrainSplatBehaviour));
        Prefab("prefabs/vision_screen/VisionScreen", typeof(MeshRenderer), typeof(visionScreenBehaviour));
        Animated(Prefab("power_ups/blast/BlastCircle", typeof(blastBlastBehaviour)), ("blast2", Clip(0.5f, "HasFinished")));
        Animated(Prefab("power_ups/blindfold/Screen", typeof(MeshRenderer), typeof(screen_behaviour)),
            ("fadein", Clip(0.3f, null)), ("fadeout", Clip(0.3f, "HasFadedOut")));
        Prefab("power_ups/bushwhacker/bushbombwrapper", typeof(BushBomb), typeof(bushBombRotate));
        Animated(Prefab("power_ups/bushwhacker/LaunchBlast", typeof(bushBombLaunchBlast)), ("bushBombLaunchBlast", Clip(0.3f, "HasFinished")));
        // forceModifier falls from 1 to 0 over 1.5 s, 0.5 at 0.75 s, before HasFinished.
        Animated(Prefab("power_ups/gust/gustObject", typeof(gustBehaviour)),
            ("gustForceAnimation", Clip(1.5f, "HasFinished", typeof(gustBehaviour), "forceModifier", 1, 0)));
        foreach (string path in new[] { "power_ups/impostor/star2Prefab", "power_ups/stupify/marker", "power_ups/missile/screen" })
            Prefab(path, typeof(MeshRenderer));
        Prefab("power_ups/missile/MissileWrapper2", typeof(Missile));
        Prefab("power_ups/missile/particleTrailHolder", typeof(ParticleSystem), typeof(follow));
        Animated(Prefab("power_ups/missile/LaunchBlast", typeof(missileLaunchBlast)), ("missileLaunchBlast", Clip(0.3f, "HasFinished")));
        Animated(Prefab("power_ups/missile/MissileBlastCircle", typeof(missileBlastBehaviour)), ("missileBlastAnim", Clip(0.5f, "HasFinished")));
        GameObject projectile = Prefab("power_ups/stun_gun/NewStunGunProjectile2", typeof(BoxCollider), typeof(stunGunProjectileBehaviour));
        // Engine.Triggers reports a pair only when one collider is a trigger and one side has a
        // Rigidbody, so this box must be a trigger.
        projectile.tag = "StunGunProjectile";
        projectile.GetComponent<BoxCollider>().isTrigger = true;
        Animated(Prefab("power_ups/stun_gun/StunGunLaunchBlast", typeof(stunGunLaunchBlast)), ("stunGunLaunchBlast", Clip(0.3f, "HasFinished")));
        Prefab("power_ups/tar_bomb/TarBombWrapper", typeof(TarBomb));
        Animated(Prefab("power_ups/tar_bomb/LaunchBlast", typeof(tarBombLaunchBlast)), ("tarBombLaunchBlast", Clip(0.3f, "HasFinished")));
        Animated(Prefab("power_ups/time_stretch/Screen", typeof(ts_behaviour)),
            ("ts_fadein", Clip(0.3f, null)), ("ts_fadeout", Clip(0.3f, "HasFadedOut")));
        Prefab("power_ups/trinity/trinityBehaviourPrefab", typeof(trinityBehaviour));

        // Loops with a period of 1 s: radiusCoefficient rises from 0 to 1 by 0.5 s and falls back
        // to 0, for example 0.5 at 0.25 s.
        AnimationClip pulse = new AnimationClip { wrapMode = WrapMode.Loop };
        pulse.SetCurve("", typeof(AboutToWinHalo), "radiusCoefficient", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
        Resources.Register("animations/pulseRadiusCoefficient", pulse);
        Resources.Register("materials/greydashed", new Material(Shader.Find("Unlit/Transparent")) { color = Color.grey });
        Resources.Register("materials/whitesine", new Material(Shader.Find("Unlit/Transparent")));
    }

    static void BuildMain()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -500);
        // An orthographic size of 50 shows 100 units of height, the worldHeight set in Configure.
        cam.AddComponent<Camera>().orthographicSize = 50;
        Animated(cam, ("camShake", Clip(0.3f, null)));
        cam.AddComponent<changeCameraBgColor>();
        cam.AddComponent<MakePersistent>();

        GameObject b = new GameObject("Base");
        b.AddComponent<Director>();
        Settings settings = b.AddComponent<Settings>();
        foreach (Type type in new[] { typeof(WorldBuilder), typeof(Helpers), typeof(DebugTools), typeof(ShuffleBag) })
            b.AddComponent(type);
        // An empty list, not null, as the inspector would give.
        b.AddComponent<JoystickButtonBroadcaster>().listeners = new List<GameObject>();
        b.AddComponent<InputHandler>();
        b.AddComponent<MenuHandler>();
        b.AddComponent<MakePersistent>();
        // Runs while the level is still being built, before the engine delivers any Awake, so the
        // scripts find these values already set, as if from the inspector.
        Configure(settings);

        new GameObject("eventplayer").AddComponent<MakePersistent>();
        GameObject fpsLabel = new GameObject("fps");
        fpsLabel.AddComponent<GUIText>();
        fpsLabel.AddComponent<fps>();
        fpsLabel.AddComponent<MakePersistent>();
    }

    // The inspector's values.
    static void Configure(Settings s)
    {
        s.numberOfPlayers = 4;
        s.worldHeight = 100;
        s.playerStartWidth = 0.1f;
        s.playerStartSpread = 10;
        s.labelPrefab = labelPrefab;
        s.cameraBackgroundColors = new[] { Color.black, new Color(0.2f, 0.2f, 0.3f), new Color(0.9f, 0.9f, 0.85f), Color.white };
        s.powerUpDebugArray = new int[0];
        s.rules = new Rules { targetScore = 5 };
        s.scores = new[] { 3, 2, 1, -1, 0 }.Select(v => new Score { scoreValue = v }).ToArray();
        s.gameColors = new[] { new GameColor { name = "Overlay", color = new Color(1, 1, 1, 0.8f) } };
        s.surfaces = new[]
        {
            new Surface { name = SurfaceType.neutral, color = new Color(0.8f, 0.8f, 0.75f), amountMin = 0, amountMax = 2, sizeMin = 10, sizeMax = 20, resistance = 0.2f, grip = 0.5f },
            new Surface { name = SurfaceType.slow, color = new Color(0.3f, 0.25f, 0.2f), amountMin = 3, amountMax = 5, sizeMin = 15, sizeMax = 30, resistance = 0.5f, grip = 0.5f },
            new Surface { name = SurfaceType.speed, color = new Color(0.5f, 0.8f, 0.5f), amountMin = 3, amountMax = 5, sizeMin = 10, sizeMax = 25, resistance = 0.1f, grip = 0.6f },
            new Surface { name = SurfaceType.slide, color = new Color(0.7f, 0.9f, 1f), amountMin = 3, amountMax = 5, sizeMin = 15, sizeMax = 35, resistance = 0.05f, grip = 0.1f },
        };
        s.playerTemplates = new[]
        {
            new PlayerTemplate { name = "Red", size = 3, color = new Color(0.9f, 0.2f, 0.2f) },
            new PlayerTemplate { name = "Blue", size = 3, color = new Color(0.2f, 0.3f, 0.9f) },
            new PlayerTemplate { name = "Green", size = 3, color = new Color(0.2f, 0.8f, 0.3f) },
            new PlayerTemplate { name = "Orange", size = 3, color = new Color(1f, 0.6f, 0.1f) },
        };
        s.goal = new Goal { margin = 0.1f, color1 = Color.white, color2 = Color.grey, color3 = Color.black, sizeCircle1 = 16, sizeCircle2 = 11, sizeCircle3 = 6 };
        s.menu = new Menu
        {
            outerMargin = 0.02f, innerMargin = 0.01f, scoreBitsMargin = 0.005f, rightInfoMargin = 0.25f,
            inactiveColor = Color.grey, powerUpDescriptionColor = Color.white, backgroundColor = Color.black,
            menuTextCenteredStyle1 = menuTextPrefab, basicTexture = new Texture2D(1, 1), pointTexture = new Texture2D(1, 1),
            negativePointTexture = new Texture2D(1, 1), fontMedium = new Font(),
        };
        s.timing = new Timing { preRacePause = 1, durationScoreOverview = 2, durationReflection = 1, durationVision = 1, waitAfterLastPowerUp = 1 };
        string[] folders = { "blast", "blindfold", "boost", "buffalo", "bushwhacker", "cheat", "gust", "ice_skates", "impostor", "missile",
            "pacman", "remi", "safa", "shinobi", "stun_gun", "stupify", "tar_bomb", "tar_shoes", "time_stretch", "trinity" };
        // For "time_stretch" this gives the name "time stretch" and the script
        // "power_up_timestretch"; other folders keep their underscores, as in "power_up_stun_gun".
        s.powerUps = folders.Select(f => new PowerUp { name = f.Replace('_', ' '), folderName = f, scriptToAttachToPlayer = "power_up_" + f.Replace("time_", "time") }).ToArray();
    }

    static void BuildPrepare()
    {
        GameObject container = new GameObject("container");
        // One Ready text per player, Ready0 to Ready3, for the four players set in Configure.
        for (int i = 0; i < 4; i++)
        {
            GameObject ready = new GameObject("Ready" + i);
            ready.AddComponent<GUIText>().text = "Ready";
            ready.transform.parent = container.transform;
        }
        new GameObject("prepare").AddComponent<prepareTimeout>();
    }

    static void BuildWinner()
    {
        GameObject notice = new GameObject("winnerNotice");
        notice.AddComponent<GUIText>();
        notice.AddComponent<WinnerNotice>();
        foreach (string name in new[] { "text3", "text4", "text5" })
            new GameObject(name).AddComponent<GUIText>().enabled = false;
    }
}
