/*
 * Runs a tournament of races between up to four players, from building each race's terrain to
 * keeping the scores. StartTournament resets state, draws five power-ups and loads the Prepare
 * scene; PrepareRace loads the Race scene and builds the world; StartRace spawns players and
 * starts a countdown that ends with ReleasePlayers. Each finish goes through PlayerReachesGoal
 * into the RaceResultsManager coroutine, which adds points, draws a score panel and either
 * declares a tournament winner or, once every player is placed, calls EndRace and the HandleMenu
 * state sequence. The flow is tracked in the shared gameState string and in raceResults,
 * playerScores and raceNumber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Director : MonoBehaviour
{
    /// <summary>
    /// Number of countdown ticks so far; DoCountDownClick releases the players on the tick where it
    /// reads 3, and ClearWorld resets it to 0.
    /// </summary>
    private int countDownCounter;

    private WorldBuilder worldBuilder;

    private Settings settings;

    private DebugTools debugTools;

    private Helpers helpers;

    [HideInInspector]
    public ShuffleBag shuffleBag;

    [HideInInspector]
    public float depthMenu = -100;

    /// <summary>
    /// Never assigned here, so it stays 0 and the constructor copies that 0 into depthGoal.
    /// </summary>
    private float depthPlayers;

    private float depthGoal;

    /// <summary>
    /// Scene objects are layered along z: menu panels at -100, start region at 1000, terrain from
    /// 1001 up, background at 2000.
    /// </summary>
    private float depthStartRegion = 1000;

    private float depthAdditionalTerrain = 1;

    private float depthTerrain = 1001;

    private float depthBackground = 2000;

    private AudioEventSingleton audioEventSingleton;

    [HideInInspector]
    public List<PowerUp> tournamentPowerUps;

    /// <summary>
    /// One slot per player; each holds an index into tournamentPowerUps. AssignPowerUps reads it
    /// from the second race on, and SwapUnusedPowerUp reads its first numberOfPlayers entries.
    /// </summary>
    [HideInInspector]
    public List<int> activePowerUps;

    [HideInInspector]
    public float depthNextAdditionalTerrain;

    /// <summary>
    /// 1-based player indices in finishing order for the current race; its Count is the next
    /// finisher's place and indexes settings.scores.
    /// </summary>
    public List<int> raceResults;

    [HideInInspector]
    public int[] playerScores = new int[4];

    [HideInInspector]
    public bool drawTrails;

    [HideInInspector]
    public GameObject startRegionBox;

    /// <summary>
    /// One of "FirstRace", "Race", "ScoreOverview", "Reflection", "Vision" or "PowerUpSelection".
    /// PrepareRace starts a race only in "FirstRace".
    /// </summary>
    public string gameState;

    /// <summary>
    /// Set by the first player to reach targetScore, so later finishers cannot trigger the winner
    /// sequence and the race does not go on to EndRace.
    /// </summary>
    public bool thereIsAWinner;

    public PlayerTemplate tournamentWinner;

    /// <summary>
    /// Incremented by StartRace and reset to 0 by CleanUp, so a value above 1 means a second or
    /// later race; power-up choice and swapping depend on that.
    /// </summary>
    public int raceNumber;

    public Director()
    {
        this.depthMenu = -100f;
        this.depthGoal = this.depthPlayers;
        this.depthStartRegion = 1000f;
        this.depthAdditionalTerrain = 1f;
        this.depthTerrain = 1001f;
        this.depthBackground = 2000f;
        this.tournamentPowerUps = new List<PowerUp>();
        // Starts as four zeros, so before any selection every player points at the first
        // tournament power-up.
        this.activePowerUps = new List<int>(new int[4]);
        this.depthNextAdditionalTerrain = this.depthTerrain - 1;
        this.raceResults = new List<int>();
        this.playerScores = new int[4];
    }

    public void Awake()
    {
        // All sibling components are fetched once here and reused by the methods below.
        this.worldBuilder = (WorldBuilder)this.gameObject.GetComponent(typeof(WorldBuilder));
        this.settings = (Settings)this.gameObject.GetComponent(typeof(Settings));
        this.debugTools = (DebugTools)this.gameObject.GetComponent(typeof(DebugTools));
        this.helpers = (Helpers)this.gameObject.GetComponent(typeof(Helpers));
        this.shuffleBag = (ShuffleBag)this.gameObject.GetComponent(typeof(ShuffleBag));
        this.audioEventSingleton = AudioEventSingleton.GetInstance();
        ((JoystickButtonBroadcaster)GameObject.Find("Base").GetComponent(typeof(JoystickButtonBroadcaster))).AddListener(this.gameObject);
    }

    public void Start()
    {
        // World width has to be set before anything is cleared or built, because every layout
        // below scales with settings.worldWidth.
        this.MaximiseScreenSize();
        this.SetWorldWidth();
        this.ClearWorld();
        this.StartTournament();
    }

    public virtual void StartTournament()
    {
        // CleanUp stops pending coroutines and invokes and sets gameState to "FirstRace", so the
        // race prepared after the Prepare scene starts at once.
        this.CleanUp();
        this.RandomiseTournamentPowerUps(5);
        Application.LoadLevel("Prepare");
    }

    public virtual IEnumerator PrepareRace()
    {
        Application.LoadLevel("Race");
        // Yielding one frame lets the level load finish before the world is cleared and rebuilt in
        // the new scene.
        yield return null;
        this.ClearWorld();
        this.CreateWorld();
        // After the first race HandleMenu calls this while gameState is "ScoreOverview", so the
        // world is built but players are not spawned until StartRace is called some other way.
        if (this.gameState == "FirstRace") this.StartRace();
    }

    public virtual void StartRace()
    {
        ++this.raceNumber;
        // Order matters: raceResults must be empty before CreateAllPlayers, because UpdateHalos
        // inside it reads the score for place raceResults.Count.
        this.SetupRaceData();
        this.CreateAllPlayers(this.settings.numberOfPlayers);
        this.AssignPowerUps();
        // The start region spans playerStartWidth as a fraction of the world width, measured from
        // the left edge.
        this.SetupStartRegion(this.settings.playerStartWidth * this.settings.worldWidth);
        this.debugTools.Initialize();
        this.gameState = "Race";
        this.StartCoroutine(this.StartCountDown());
    }

    public virtual void SetupRaceData()
    {
        this.raceResults.Clear();
    }

    public virtual void CreateWorld()
    {
        this.worldBuilder.CreateBackground(0, this.settings.worldWidth, this.settings.worldHeight, (int)this.depthBackground);
        // Each surface type gets a random count between its amountMin and amountMax inclusive;
        // Random.Range with int arguments excludes the upper bound, hence the +1.
        int[] amounts = new int[this.settings.surfaces.Length];
        int surfaceCount = 0;
        for (int index = 0; index < this.settings.surfaces.Length; ++index)
        {
            amounts[index] = UnityEngine.Random.Range(this.settings.surfaces[index].amountMin, (this.settings.surfaces[index].amountMax + 1));
            surfaceCount += amounts[index];
        }
        List<int> depths = new List<int>();
        for (int index = 0; index < surfaceCount; ++index) depths.Add(index);
        for (int index = 0; index < this.settings.surfaces.Length; ++index)
        {
            // Each surface takes a random unused slot offset by depthTerrain, so surface depths
            // fill depthTerrain .. depthTerrain+surfaceCount-1 in random order.
            for (int index2 = 1; index2 <= amounts[index]; ++index2) this.worldBuilder.CreateSurface(index, 0, 0, this.settings.worldWidth, this.settings.worldHeight, this.settings.surfaces[index].sizeMin, this.settings.surfaces[index].sizeMax, (int)(this.ReturnAndRemoveRandomDepth(depths) + this.depthTerrain));
        }
        // The goal is placed on the right, margin being a fraction of world width: margin 0.1 on a
        // width of 200 puts it at x = 90.
        this.worldBuilder.CreateGoal(0.5f * ((1 - this.settings.goal.margin) * this.settings.worldWidth), 0);
        // OptimizeLayout runs before the clearing step below, so terrain pulled leftward can still
        // be removed from the start strip.
        this.OptimizeLayout("regular");
        // The box is centred on the start strip at the left edge, with the strip's width and large
        // extents on the other two axes; any terrain whose renderer bounds overlap it is destroyed
        // so players start on clear ground.
        Bounds bounds = new Bounds(new Vector3(-0.5f * this.settings.worldWidth + 0.5f * this.settings.playerStartWidth * this.settings.worldWidth, 0, this.depthTerrain), new Vector3(this.settings.playerStartWidth * this.settings.worldWidth, this.depthBackground, this.settings.worldHeight));
        foreach (GameObject terrain in GameObject.FindGameObjectsWithTag("Terrain")) if (bounds.Intersects(terrain.renderer.bounds)) UnityEngine.Object.Destroy(terrain);
    }

    public virtual void AssignPowerUps()
    {
        // Players are matched to power-ups by array position in the order FindGameObjectsWithTag
        // returns them, not by player index.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (this.settings.powerUpDebug)
        {
            for (int index = 0; index < players.Length; ++index)
            {
                this.settings.powerUps[this.settings.powerUpDebugArray[index]].AttachToPlayer(players[index]);
            }
            return;
        }
        if (this.settings.autoAssignPowerUps)
        {
            for (int index = 0; index < players.Length; ++index)
            {
                this.tournamentPowerUps[index].AttachToPlayer(players[index]);
            }
            return;
        }
        // With neither flag set, no power-ups are attached in the first race; from the second race
        // on each player gets the tournament power-up their activePowerUps slot points at.
        if (this.raceNumber > 1)
        {
            for (int index = 0; index < players.Length; ++index)
            {
                this.tournamentPowerUps[this.activePowerUps[index]].AttachToPlayer(players[index]);
            }
        }
    }

    public virtual void SetupStartRegion(float width)
    {
        // The box is centred so its left edge meets the world's left edge: half the world width to
        // the left, plus half the region width.
        this.startRegionBox = this.worldBuilder.CreateStartRegion(2, -0.5f * this.settings.worldWidth + 0.5f * width, 0, width, this.settings.worldHeight, (int)this.depthStartRegion);
    }

    public virtual IEnumerator StartCountDown()
    {
        // Players are held inside the start region until ReleasePlayers clears the flag.
        this.ConfinePlayers();
        this.drawTrails = false;
        yield return new WaitForSeconds(this.settings.timing.preRacePause);
        // If the start region box has been destroyed in the meantime, the countdown is skipped and
        // players stay confined.
        if (this.startRegionBox.gameObject != null)
        {
            this.countDownCounter = 0;
            // Ticks start 1 s from now and repeat each second, so with the counter reset to 0 the
            // fourth tick, about 4 s in, releases the players.
            this.InvokeRepeating("DoCountDownClick", 1f, 1f);
            this.StartCoroutine(this.PlayCountDownPoem());
            yield return new WaitForSeconds(3f);
            // CheatStart goes out at 3 s, one second before the release tick; players without a
            // receiver are ignored.
            foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) player.SendMessage("CheatStart", SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual IEnumerator PlayCountDownPoem()
    {
        // The one-second delay lines the countdown sound up with the first click tick.
        yield return new WaitForSeconds(1f);
        this.audioEventSingleton.TriggerEvent("countdown", 0.8f);
    }

    public virtual void ConfinePlayers()
    {
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
            playerController.confinePlayerToStartRegion = true;
        }
    }

    public virtual void DoCountDownClick()
    {
        // Each tick spawns an expanding circle around the goal; the lookup assumes a Goal-tagged
        // object exists.
        GameObject goal = GameObject.FindGameObjectWithTag("Goal");
        GameObject circleDrawerPrefab = (GameObject)Resources.Load("prefabs/circle/CircleDrawer", typeof(GameObject));
        GameObject circleDrawer = (GameObject)UnityEngine.Object.Instantiate(circleDrawerPrefab, goal.transform.position, Quaternion.identity);
        DrawExpandingCircle drawExpandingCircle = (DrawExpandingCircle)circleDrawer.GetComponent(typeof(DrawExpandingCircle));
        drawExpandingCircle.width = 1.3f;
        drawExpandingCircle.maxScale = 70;
        if (this.countDownCounter == 3) this.ReleasePlayers();
        ++this.countDownCounter;
    }

    public virtual void ReleasePlayers()
    {
        // Cancelling first stops any further ticks from releasing the players again.
        this.CancelInvoke("DoCountDownClick");
        this.drawTrails = true;
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
            playerController.confinePlayerToStartRegion = false;
            VectrosityTrail vectrosityTrail = (VectrosityTrail)player.transform.Find("trail").GetComponent(typeof(VectrosityTrail));
            vectrosityTrail.StartDrawing();
        }
        // Destroy is deferred to the end of the frame, so the box's transform can still be read on
        // the next step to place the barrier effect.
        UnityEngine.Object.Destroy(this.startRegionBox.gameObject);
        GameObject barrierDestroy = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("prefabs/barrierdestroy", typeof(GameObject)), this.startRegionBox.transform.position, Quaternion.identity);
        // The barrier effect removes itself after 2 seconds.
        UnityEngine.Object.Destroy(barrierDestroy, 2);
        ((IsochronLines)GameObject.Find("racethings").GetComponent(typeof(IsochronLines))).StartDroppingMarkers();
    }

    public virtual int ReturnAndRemoveRandomDepth(List<int> depthList)
    {
        // Int Random.Range excludes its upper bound, so any existing slot can be picked; removing
        // it means no two surfaces get the same depth. An empty list makes the indexer throw.
        int index = UnityEngine.Random.Range(0, depthList.Count);
        int result = depthList[index];
        depthList.RemoveAt(index);
        return result;
    }

    public virtual float ReturnAndUpdateDepthForAdditionalTerrain()
    {
        // Hands out 1000, 999, 998 and so on, each call one unit lower than the last.
        float result = this.depthNextAdditionalTerrain;
        this.depthNextAdditionalTerrain -= 1f;
        return result;
    }

    public virtual void CreateAllPlayers(int amountOfPlayers)
    {
        // Players are numbered 1..amountOfPlayers, and each takes the colour of playerTemplates at
        // the index one lower.
        for (int index = 0; index < amountOfPlayers; ++index) this.CreatePlayer(index + 1, this.settings.playerTemplates[index].color);
        this.UpdateHalos();
    }

    public virtual GameObject CreatePlayer(int index, Color color)
    {
        // The name "player" + index is how RaceResultsManager finds the last player with
        // GameObject.Find.
        GameObject player = new GameObject("player" + index);
        GameObject cylinder = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        cylinder.transform.parent = player.transform;
        cylinder.transform.localScale = new Vector3(1, 1, 1) * this.settings.playerTemplates[index - 1].size;
        Vector3 localScale = cylinder.transform.localScale;
        // The disc keeps the template size across but is fixed at a thickness of 1.
        localScale.y = 1f;
        cylinder.transform.localScale = localScale;
        cylinder.transform.localPosition = new Vector3(0, 0, 0);
        cylinder.renderer.material.color = color;
        cylinder.tag = "PlayerCore";
        Rigidbody rigidbody = (Rigidbody)cylinder.AddComponent(typeof(Rigidbody));
        rigidbody.isKinematic = true;
        // Rotating 270 degrees about x turns the cylinder's axis onto z, so its round face shows
        // in the x-y plane.
        player.transform.rotation = Quaternion.Euler(270, 0, 0);
        // Players line up in the start strip, centred on y = 0. With 4 players and spread s,
        // player 1 sits at 1.5s and player 4 at -1.5s.
        player.transform.position = new Vector3(-0.5f * ((1 - this.settings.playerStartWidth) * this.settings.worldWidth), -(index - 1) * this.settings.playerStartSpread + 0.5f * ((this.settings.numberOfPlayers - 1) * this.settings.playerStartSpread), -10);
        player.tag = "Player";
        player.AddComponent(typeof(PlayerController));
        PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
        playerController.index = index;
        // Each player gets references back to this object's Settings and Director, and its
        // template by index minus one.
        playerController.settings = (Settings)this.gameObject.GetComponent(typeof(Settings));
        playerController.director = (Director)this.gameObject.GetComponent(typeof(Director));
        playerController.playerTemplate = this.settings.playerTemplates[index - 1];
        // The trail is a separate tagged child so DestroyPlayer can detach it and leave it drawn
        // after the player is gone.
        GameObject trail = new GameObject("trail");
        trail.transform.parent = player.transform;
        trail.AddComponent(typeof(MeshRenderer));
        trail.AddComponent(typeof(VectrosityTrail));
        trail.transform.localPosition = new Vector3(0, -1, 0);
        trail.tag = "Trail";
        trail.renderer.material = new Material(Shader.Find("TrailShader"));
        trail.renderer.material.color = color;
        return player;
    }

    public virtual void UpdateHalos()
    {
        // nextPoints is what the next finisher would earn, taken from the scores entry for place
        // raceResults.Count, so that entry must exist.
        int nextPoints = this.settings.scores[this.raceResults.Count].scoreValue;
        foreach (GameObject player in this.GetPlayers())
        {
            AboutToWinHalo aboutToWinHalo = (AboutToWinHalo)player.GetComponent(typeof(AboutToWinHalo));
            // Any existing halo is cleared first, so a halo stays only while the condition below
            // still holds.
            if (aboutToWinHalo != null) aboutToWinHalo.CleanUp();
            int playerIndex = ((PlayerController)player.GetComponent(typeof(PlayerController))).index;
            int score = 0;
            try
            {
                // Player indices are 1-based; an index past the array is logged and counted as 0.
                score = this.playerScores[playerIndex - 1];
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.Log("No score available:" + exception);
            }
            // A halo marks a player who would reach targetScore by finishing next; e.g. score 8,
            // next place worth 3, target 10 gives 11 >= 10.
            if (score + nextPoints >= this.settings.rules.targetScore)
            {
                player.AddComponent(typeof(AboutToWinHalo));
                try
                {
                    // Adding the pulse animation can fail, and any failure is ignored so the halo
                    // still stays.
                    Animation animation = (Animation)player.AddComponent(typeof(Animation));
                    animation.AddClip((AnimationClip)Resources.Load("animations/pulseRadiusCoefficient", typeof(AnimationClip)), "pulse");
                    animation.Play("pulse");
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public virtual void PlayerReachesGoal(int index, PlayerController playerController)
    {
        playerController.gameObject.SendMessage("CleanUp", SendMessageOptions.DontRequireReceiver);
        this.DestroyPlayer(playerController.gameObject);
        // The coroutine runs synchronously up to its first yield, so raceResults already holds
        // this finisher when UpdateHalos recomputes nextPoints.
        this.StartCoroutine(this.RaceResultsManager(index, playerController));
        this.UpdateHalos();
    }

    public virtual void LogPowerUpPerformance(PlayerController playerController, int points)
    {
    }

    public virtual IEnumerator RaceResultsManager(int index, PlayerController playerController)
    {
        // The finisher's place is raceResults.Count after adding, and the points come from the
        // scores entry one below it: the first finisher gets scores[0].
        this.raceResults.Add(index);
        try
        {
            // A bad index or a missing score entry is logged with the values involved instead of
            // stopping the coroutine.
            this.playerScores[index - 1] = this.playerScores[index - 1] + this.settings.scores[this.raceResults.Count - 1].scoreValue;
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log("** err: " + exception);
            UnityEngine.Debug.Log("index: " + index);
            UnityEngine.Debug.Log("raceResults.Count:" + this.raceResults.Count);
        }
        this.LogPowerUpPerformance(playerController, this.settings.scores[this.raceResults.Count - 1].scoreValue);
        this.ShowScores();
        // Only the first player to reach targetScore wins: screenshot, markers stop, sound, then
        // after 1.5 s the others explode and after another 1.5 s the winner scene loads.
        if (this.playerScores[index - 1] >= this.settings.rules.targetScore && !this.thereIsAWinner)
        {
            UnityEngine.Debug.Log("WINNER! " + this.settings.playerTemplates[index - 1].name);
            this.thereIsAWinner = true;
            this.helpers.Screenshot();
            ((IsochronLines)GameObject.Find("racethings").GetComponent(typeof(IsochronLines))).StopDroppingMarkers();
            this.tournamentWinner = this.settings.playerTemplates[index - 1];
            this.audioEventSingleton.TriggerEvent("goalreached_tournamentwinner", 0.5f);
            yield return new WaitForSeconds(1.5f);
            this.ExplodeOtherPlayers(index);
            yield return new WaitForSeconds(1.5f);
            Application.LoadLevel("winner");
        }
        else if (this.raceResults.Count == 1)
        {
            ((IsochronLines)GameObject.Find("racethings").GetComponent(typeof(IsochronLines))).StopDroppingMarkers();
            this.audioEventSingleton.TriggerEvent("goalreached_racewinner", 0.5f);
        }
        else this.audioEventSingleton.TriggerEvent("goalreached_regular", 0.5f);
        // When all but one player are placed, the last one is worked out rather than waited for.
        if (!this.thereIsAWinner && this.raceResults.Count == this.settings.numberOfPlayers - 1)
        {
            int playerIndexes = 0;
            int indexesMax = 1;
            // indexesMax adds 2, 3, 4, ..., ending as the sum 1..numberOfPlayers, and
            // playerIndexes sums the placed indices. With 4 players and finishers 2, 4, 1: 10 - 7
            // = 3.
            for (int j = 1; j <= this.raceResults.Count; indexesMax += j + 1, j++) playerIndexes += this.raceResults[j - 1];
            int lastPlayerIndex = indexesMax - playerIndexes;
            GameObject player = GameObject.Find("player" + lastPlayerIndex);
            PlayerController pc = (PlayerController)player.GetComponent(typeof(PlayerController));
            // The last player is frozen and cleaned up, not destroyed, while the isochron lines
            // are drawn.
            pc.frozen = true;
            player.SendMessage("CleanUp", SendMessageOptions.DontRequireReceiver);
            ((IsochronLines)GameObject.Find("racethings").GetComponent(typeof(IsochronLines))).DrawLines();
            yield return new WaitForSeconds(1.5f);
            // Recording the last player raises the count to numberOfPlayers, so that nested call
            // takes the EndRace branch.
            this.StartCoroutine(this.RaceResultsManager(lastPlayerIndex, pc));
        }
        else if (!this.thereIsAWinner && this.raceResults.Count >= this.settings.numberOfPlayers) this.StartCoroutine(this.EndRace());
    }

    public virtual void ShowScores()
    {
        // Panel slot for the latest finisher, 0-based: the first finisher fills the top panel.
        int index = this.raceResults.Count - 1;
        GameObject go = null;
        float width = (this.settings.playerStartWidth - this.settings.menu.outerMargin) * this.settings.worldWidth;
        // Panels share the world height after outer and inner margins, both fractions of world
        // width. Height 100, width 200, outer 0.02, inner 0.01, 4 players: (100 - 0.07*200) / 4 =
        // 21.5.
        float height = (this.settings.worldHeight - (2 * this.settings.menu.outerMargin + (this.settings.numberOfPlayers - 1) * this.settings.menu.innerMargin) * this.settings.worldWidth) / this.settings.numberOfPlayers;
        float depth = this.depthMenu;
        GameObject background = this.helpers.CreateRectangle("raceScoreBackground" + (index + 1), width, height, false);
        float x = -(0.5f * this.settings.worldWidth) + 0.5f * width + this.settings.menu.outerMargin * this.settings.worldWidth;
        Vector3 position = background.transform.position;
        position.x = x;
        background.transform.position = position;
        // Panels stack downward from the top margin; with the numbers above, slot 0 is centred at
        // y = 50 - 4 - 10.75 = 35.25 and slot 1 at 35.25 - 23.5 = 11.75.
        float y = 0.5f * this.settings.worldHeight - this.settings.menu.outerMargin * this.settings.worldWidth - 0.5f * height - index * (height + this.settings.menu.innerMargin * this.settings.worldWidth);
        position = background.transform.position;
        position.y = y;
        background.transform.position = position;
        position = background.transform.position;
        position.z = depth;
        background.transform.position = position;
        background.renderer.material = new Material(Shader.Find("SurfaceShader"));
        background.renderer.material.color = this.settings.playerTemplates[this.raceResults[index] - 1].color;
        // The panel is kept across scene loads until ClearWorld destroys objects tagged Menu.
        UnityEngine.Object.DontDestroyOnLoad(background);
        background.tag = "Menu";
        // GUIText is positioned in viewport coordinates, so the panel's world position, one unit
        // nearer on z, is converted through the main camera.
        go = UnityEngine.Object.Instantiate(this.settings.menu.menuTextCenteredStyle1, Camera.main.WorldToViewportPoint(background.transform.position + new Vector3(0, 0, -1)), Quaternion.identity) as GameObject;
        go.tag = "Menu";
        go.name = "score " + index;
        // Non-negative scores get a leading plus sign; negative values already carry a minus.
        if (this.settings.scores[index].scoreValue >= 0) go.guiText.text = "+" + this.settings.scores[index].scoreValue.ToString();
        else
        {
            go.guiText.text = this.settings.scores[index].scoreValue.ToString();
        }
        go.guiText.material.color = new Color(0, 0, 0, 1);
    }

    public virtual void DestroyPlayer(GameObject p)
    {
        foreach (Transform child in p.transform)
        {
            // Trails are detached so they outlive the player and stay on screen; ClearWorld
            // removes them later by their Trail tag.
            if (child.tag == "Trail") child.parent = null;
        }
        AboutToWinHalo aboutToWinHalo = (AboutToWinHalo)p.GetComponent(typeof(AboutToWinHalo));
        if (aboutToWinHalo != null) aboutToWinHalo.CleanUp();
        UnityEngine.Object.Destroy(p);
    }

    public virtual IEnumerator EndRace()
    {
        // Remaining players are told the race has ended; those without a receiver are ignored.
        foreach (GameObject player in this.GetPlayers()) player.SendMessage("RaceHasEnded", SendMessageOptions.DontRequireReceiver);
        this.helpers.Screenshot();
        // Five seconds pass before the score overview sequence begins.
        yield return new WaitForSeconds(5);
        this.StartCoroutine(this.HandleMenu());
    }

    public virtual IEnumerator HandleMenu()
    {
        this.gameState = "ScoreOverview";
        // PrepareRace runs while gameState is "ScoreOverview", so it rebuilds the world without
        // starting a race.
        this.StartCoroutine(this.PrepareRace());
        yield return new WaitForSeconds(this.settings.timing.durationScoreOverview);
        this.gameState = "Reflection";
        AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("sound/vision_buildup", typeof(AudioClip)), Camera.main.transform.position, 1);
        yield return new WaitForSeconds(this.settings.timing.durationReflection);
        this.gameState = "Vision";
        this.FadeOutVisionScreen(this.settings.timing.durationVision);
        yield return new WaitForSeconds(this.settings.timing.durationVision);
        // The swap happens after the vision phase and before gameState allows power-up selection.
        this.SwapUnusedPowerUp();
        UnityEngine.Debug.Log("*************************************");
        this.gameState = "PowerUpSelection";
    }

    public virtual void FadeOutVisionScreen(object duration)
    {
        GameObject visionScreen = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("prefabs/vision_screen/VisionScreen", typeof(GameObject)));
        // The vision screen is placed at z = -400, further toward negative z than the menu layer
        // at -100.
        visionScreen.transform.position = new Vector3(visionScreen.transform.position.x, visionScreen.transform.position.y, -400);
        visionScreenBehaviour visionScreenBehaviour = (visionScreenBehaviour)visionScreen.GetComponent(typeof(visionScreenBehaviour));
        // The argument is unboxed as a float, so callers must pass a float.
        visionScreenBehaviour.duration = (float)duration;
        visionScreenBehaviour.Go();
    }

    public virtual void SwapUnusedPowerUp()
    {
        if (this.raceNumber > 1)
        {
            // The first index that none of this race's players picked (their picks are the first
            // numberOfPlayers slots of activePowerUps); with four players it is the one left over.
            int unchosen = 0;
            while (this.activePowerUps.GetRange(0, this.settings.numberOfPlayers).Contains(unchosen)) ++unchosen;
            UnityEngine.Debug.Log("powerup unchosen = " + unchosen);
            // The unchosen power-up leaves the list and a fresh one from the shuffle bag goes to
            // the front, so the list keeps its length.
            this.tournamentPowerUps.RemoveAt(unchosen);
            this.tournamentPowerUps.Insert(0, this.shuffleBag.Next() as PowerUp);
        }
    }

    public virtual void RestartTournament()
    {
        this.StartTournament();
    }

    public virtual void ClearWorld()
    {
        // Resetting the counter and cancelling ticks stops an unfinished countdown from releasing
        // players into a new world.
        this.countDownCounter = 0;
        this.CancelInvoke("DoCountDownClick");
        // Players get a CleanUp message before being destroyed; all other world objects are found
        // and destroyed by tag.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.SendMessage("CleanUp", SendMessageOptions.DontRequireReceiver);
            UnityEngine.Object.Destroy(player);
        }
        foreach (GameObject trail in GameObject.FindGameObjectsWithTag("Trail")) UnityEngine.Object.Destroy(trail);
        foreach (GameObject goal in GameObject.FindGameObjectsWithTag("Goal")) UnityEngine.Object.Destroy(goal);
        foreach (GameObject terrain in GameObject.FindGameObjectsWithTag("Terrain")) UnityEngine.Object.Destroy(terrain);
        foreach (GameObject startRegion in GameObject.FindGameObjectsWithTag("StartRegion")) UnityEngine.Object.Destroy(startRegion);
        foreach (GameObject background in GameObject.FindGameObjectsWithTag("Background")) UnityEngine.Object.Destroy(background);
        foreach (GameObject menu in GameObject.FindGameObjectsWithTag("Menu")) UnityEngine.Object.Destroy(menu);
    }

    public virtual void OptimizeLayout(string type)
    {
        if (type == "regular")
        {
            // sizeMin and sizeMax span every surface type's size range.
            float sizeMin = this.settings.surfaces[0].sizeMin;
            float sizeMax = 0;
            for (int index = 0; index < this.settings.surfaces.Length; ++index)
            {
                sizeMin = Mathf.Min(sizeMin, this.settings.surfaces[index].sizeMin);
                sizeMax = Mathf.Max(sizeMax, this.settings.surfaces[index].sizeMax);
            }
            foreach (GameObject terrain in GameObject.FindGameObjectsWithTag("Terrain"))
            {
                float size = ((BoxCollider)terrain.GetComponent(typeof(BoxCollider))).size.x;
                // share runs from positive for small pieces to negative for large ones: with sizes
                // 10..50, a size of 10 gives (25-10)/40 = 0.375 toward the goal and a size of 50
                // gives -0.625, away from it.
                float share = (sizeMax / 2 - size) / (sizeMax - sizeMin) * UnityEngine.Random.Range(1f, 1f);
                GameObject[] goals = GameObject.FindGameObjectsWithTag("Goal");
                // Only x and y move; scaling by (1,1,0) keeps each piece's depth.
                terrain.transform.position = terrain.transform.position + share * Vector3.Scale((goals[0].transform.position - terrain.transform.position), new Vector3(1, 1, 0));
                float newY;
                Vector3 position;
                if (((SurfaceController)terrain.GetComponent(typeof(SurfaceController))).type == SurfaceType.slow)
                {
                    // Slow surfaces are pulled toward the centre line y = 0 by a fraction that
                    // grows with size within the surfaces[1] range, times a random 0.3..1.
                    share = (size - this.settings.surfaces[1].sizeMin) / (this.settings.surfaces[1].sizeMax - this.settings.surfaces[1].sizeMin) * UnityEngine.Random.Range(0.3f, 1f);
                    newY = terrain.transform.position.y - terrain.transform.position.y * share;
                    position = terrain.transform.position;
                    position.y = newY;
                    terrain.transform.position = position;
                }
                else if (((SurfaceController)terrain.GetComponent(typeof(SurfaceController))).type == SurfaceType.speed)
                {
                    share = (size - this.settings.surfaces[1].sizeMin) / (this.settings.surfaces[1].sizeMax - this.settings.surfaces[1].sizeMin) * UnityEngine.Random.Range(0, 1f);
                    // Speed surfaces are pushed outward toward the top or bottom edge at
                    // ±worldHeight/2, keeping the side they started on.
                    newY = Mathf.Sign(terrain.transform.position.y) * (Mathf.Abs(terrain.transform.position.y) + share * (this.settings.worldHeight / 2 - Mathf.Abs(terrain.transform.position.y)));
                    position = terrain.transform.position;
                    position.y = newY;
                    terrain.transform.position = position;
                }
            }
        }
    }

    public virtual void RandomiseTournamentPowerUps(int amountOfPowerupsInARace)
    {
        // A fresh ShuffleBag component is added each time, and the shuffleBag field is then set
        // from GetComponent.
        this.gameObject.AddComponent(typeof(ShuffleBag));
        this.shuffleBag = (ShuffleBag)this.gameObject.GetComponent(typeof(ShuffleBag));
        this.tournamentPowerUps.Clear();
        // Every live power-up goes into the bag with weight 1; the bag's Next supplies the draws.
        foreach (PowerUp powerUp in this.settings.powerUps) if (powerUp.live) this.shuffleBag.Add(powerUp, 1);
        // Draws amountOfPowerupsInARace power-ups; StartTournament asks for 5.
        for (int index = 1; index <= amountOfPowerupsInARace; ++index) this.tournamentPowerUps.Add(this.shuffleBag.Next() as PowerUp);
    }

    public virtual GameObject[] GetPlayers()
    {
        return GameObject.FindGameObjectsWithTag("Player");
    }

    public virtual void ExplodeOtherPlayers(int index)
    {
        foreach (GameObject player in this.GetPlayers())
        {
            PlayerController playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
            // Every player but the winner gets a burst effect that removes itself after 1 second,
            // then is cleaned up and destroyed.
            if (playerController.index != index)
            {
                GameObject burst = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("prefabs/playerBurst", typeof(GameObject)), player.transform.position, Quaternion.identity);
                player.SendMessage("CleanUp", SendMessageOptions.DontRequireReceiver);
                this.DestroyPlayer(player);
                UnityEngine.Object.Destroy(burst, 1);
            }
        }
        // One explosion sound plays for the whole group, not one per player.
        AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("sound/playerExplode", typeof(AudioClip)), Camera.main.transform.position, 0.2f);
    }

    public virtual void SetWorldWidth()
    {
        // World width follows the screen's aspect ratio at a fixed world height.
        float unitsPerPixel = this.settings.worldHeight / Screen.height;
        this.settings.worldWidth = Screen.width * unitsPerPixel;
        UnityEngine.Debug.Log("world width:" + this.settings.worldWidth + " worldHeight:" + this.settings.worldHeight);
    }

    public virtual void CleanUp()
    {
        // Stopping all coroutines stops pending countdowns, result handling and menu sequences
        // from the previous tournament.
        this.StopAllCoroutines();
        this.CancelInvoke("DoCountDownClick");
        for (int index = 0; index < this.playerScores.Length; ++index) this.playerScores[index] = 0;
        this.tournamentWinner = null;
        this.raceNumber = 0;
        this.gameState = "FirstRace";
        this.thereIsAWinner = false;
        ((ShuffleBag)this.gameObject.GetComponent(typeof(ShuffleBag))).Clear();
    }

    public virtual void JoystickTwoTriggersPressed()
    {
        UnityEngine.Debug.Log("JoystickTwoTriggersPressed message received");
        // A joystick two-trigger press restarts the whole tournament.
        this.StartTournament();
    }

    public virtual void MaximiseScreenSize()
    {
    }

    public virtual void Main()
    {
        Screen.showCursor = false;
    }
}
