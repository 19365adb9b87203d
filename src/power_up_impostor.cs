/*
 * Swaps this car's position with the nearest other Player-tagged car. A press spends a use, picks
 * a target and shows a dotted line to it, which Update re-aims each frame while held. Release
 * hides the line and starts a countdown that marks the target, then after delay seconds swaps the
 * positions, gaps both trails and fades a second line. beingUsedRightNow marks the held button and
 * a non-null marker the countdown; CleanUp, reached from goal, race end or the fade's end, stops
 * coroutines and removes lines and marker.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class power_up_impostor : UserActivatedPowerUp
{
    // specific to power_up_impostor
    public float delay;
    public float countDownCounter;
	private Settings settings;
    private Helpers helpers;
	public Director director;

    /// <summary>
    /// Awake adds one DrawLine here, and each ShowLine puts a fresh one in its place.
    /// </summary>
    public DrawLine myDl;
    /// <summary>
    /// Both thicknesses are fractions of screen height: at 1080 pixels, about 15 pixels for the
    /// aiming line and 7.6 for the swap line.
    /// </summary>
    public float thickness;
    public float thickness2;
    public float scrollSpeed;
    public DrawLine swapDl;

    private AudioClip countdownSound;
    private AudioClip targetSound;

    private GameObject targetPlayer;
    private PlayerController targetPlayerController;
    private GameObject marker;
    private GameObject oldTarget;


    public power_up_impostor()
	{
        delay = 3f;
        scrollSpeed = 6;
        thickness = 0.014f;
        thickness2 = 0.007f;
    }

    public override void Awake()
    {
        base.Awake();   // have to explicitly call this to get the inherited stuff in the clickType scripts
		
        settings = (Settings) GameObject.Find("Base").GetComponent(typeof(Settings));
        helpers = (Helpers) GameObject.Find("Base").GetComponent(typeof(Helpers));

        director = (Director) GameObject.Find("Base").GetComponent(typeof(Director));
		
        targetSound = (AudioClip) Resources.Load("power_ups/impostor/targetSound", typeof(AudioClip));
        countdownSound = (AudioClip) Resources.Load("power_ups/impostor/impostorcountdown", typeof(AudioClip));
		
        myDl = (DrawLine) gameObject.AddComponent(typeof(DrawLine));
    }

    public virtual void ActionButtonPressed()
    {
		// A use is spent on press, even if the button is released before any swap happens. No
		// press is taken while a countdown's marker is still out.
		if(usesRemaining>0 && !beingUsedRightNow && marker == null)
        {
            beingUsedRightNow = true;
            usesRemaining--;
            // FindTarget runs before ShowLine and before Update can see the flag, so targetPlayer
            // is set by the time Update reads it.
            FindTarget();
            ShowLine();
        }
    }

	public virtual void ActionButtonReleased() 
    {
        if(beingUsedRightNow)
        {
            // The coroutine runs up to its first yield right away, so the marker is placed before
            // the line is hidden.
            StartCoroutine(StartCountDown());
            HideLine();
            beingUsedRightNow = false;
        }
    }

    public virtual IEnumerator StartCountDown()
    {
        countDownCounter = 0;

        AudioSource.PlayClipAtPoint(countdownSound, Camera.main.transform.position, 0.2f);

        AddMarker();

        // With the default delay of 3 the swap comes three seconds after release; a CleanUp in
        // between stops this coroutine and no swap happens.
        yield return new WaitForSeconds(delay);

        SwapPlayers();
    }

    public virtual void SwapPlayers()
    {
        // Removing the marker here lets a new press through, since ActionButtonPressed waits for
        // marker to be null.
        if(marker != null)
        Destroy(marker);

        Vector3 myPos = this.gameObject.transform.position;

        this.gameObject.transform.position = targetPlayer.transform.position;
        targetPlayer.transform.position = myPos;

        // clear the trails
        this.gameObject.transform.Find("trail").SendMessage("CreateTrailGap", SendMessageOptions.DontRequireReceiver);
        targetPlayer.transform.Find("trail").SendMessage("CreateTrailGap", SendMessageOptions.DontRequireReceiver);

        StartCoroutine(LineBetweenPlayers());
    }

	public virtual void Update()
	{
        if(beingUsedRightNow)
        {
            // Retargeting each frame lets the line jump to whichever car is now closest;
            // FindTarget plays the target sound on each change.
            FindTarget();
            myDl.from = this.gameObject.transform.position;
            myDl.to = targetPlayer.transform.position;
        }



    }

    public virtual void PlayerReachedGoal(GameObject winningPlayer)
    {
        // While the button is held, or during the countdown that the marker shows.
        if(beingUsedRightNow || marker != null)
        {
            // Only the target or this car reaching the goal cancels the effect; other winners
            // leave it running.
            PlayerController t = (PlayerController) winningPlayer.GetComponent(typeof(PlayerController));

            // avoid Error will trying to call targetPlayerController.index
            if(targetPlayerController != null)
            {
                if(t.index == targetPlayerController.index){
                    CleanUp();
                }

                if(t.index == playerController.index){   // may not need this, the code that calls PlayerReachedGoal is neatly the same for all power_ups but this line possibly never used
                    CleanUp();
                }

            }
        }
    }

    public virtual void RaceHasEnded()
    {
        CleanUp();
    }
    
	    
    public virtual void CleanUp()
    {
        // Stopping coroutines first cancels a pending swap and any running fade before their lines
        // and marker are removed.
        StopAllCoroutines();

        if(myDl != null)
            myDl.CleanUp();

        if(swapDl != null)
            swapDl.CleanUp();

        if(marker != null)
            Destroy(marker); 
    }

    public virtual void AddMarker()
    {
        // The marker is spawned at the target, moved 10 units along z (a target at z 0 puts it at
        // z 10), and parented so it follows the target.
        marker = (GameObject)GameObject.Instantiate((GameObject) Resources.Load("power_ups/impostor/star2Prefab", typeof(GameObject)));
        marker.transform.position = targetPlayer.transform.position;
        float t = marker.transform.position.z + 10;
        Vector3 v = marker.transform.position;
        v.z = t;
        marker.transform.position = v;
        marker.transform.parent = targetPlayer.transform;

        // The overlay colour is kept but its alpha is forced to 0.5.
        marker.renderer.material.color = helpers.GetGameColor("Overlay");
        float a = 0.5f;
        Color c = marker.renderer.material.color;
        c.a = a;
        marker.renderer.material.color = c;
    }

    public virtual void FindTarget()
    {
        // With allCars [this car, A 5 units away, B 2 units away], carCounter still counts this
        // car, so B's index 2 is picked; with no other car, closestPlayer stays 0 and the target
        // is allCars[0].
        float closestDistance = Mathf.Infinity;
        int closestPlayer = 0;

        GameObject[] allCars = GameObject.FindGameObjectsWithTag("Player");

        int carCounter = 0;
        foreach(GameObject player in allCars)
        {
            if(player!=this.gameObject)
	        {
                float distance = (player.transform.position - this.gameObject.transform.position).magnitude;
                if(distance < closestDistance)
                {
                    closestDistance = distance;
                    closestPlayer = carCounter;
                }
            }
            carCounter++;
        }

        targetPlayer = allCars[closestPlayer];
        targetPlayerController = (PlayerController) targetPlayer.GetComponent(typeof(PlayerController)); // we stored the component so we can do index comparisons etc

        // oldTarget survives between uses, so the sound plays only when the nearest car differs
        // from the last one picked.
        if(targetPlayer != oldTarget)
        {
            AudioSource.PlayClipAtPoint(targetSound, Camera.main.transform.position, 0.2f);
            oldTarget = targetPlayer;
        }

    }

    public virtual void ShowLine()
    {
        Color c = helpers.GetGameColor("Overlay");
        myDl = (DrawLine) gameObject.AddComponent(typeof(DrawLine));
        myDl.color = c;
        myDl.thickness = Screen.height * thickness;
        myDl.dotted = true;
        myDl.shader = "Unlit/Transparent";
        myDl.textureScale = 3.6f;
        myDl.baseScrollSpeed = scrollSpeed;
        myDl.Init();

        myDl.ChangeMaterial((Material) Resources.Load("materials/whitesine", typeof(Material)));
    }

    public virtual void HideLine()
    {
        myDl.RemoveLine();
    }

    public virtual IEnumerator LineBetweenPlayers()
	{
        Color c = helpers.GetGameColor("Overlay");

        swapDl = (DrawLine) gameObject.AddComponent(typeof(DrawLine));
        swapDl.ChangeColor(c);
        swapDl.thickness = Screen.height * thickness2;
        swapDl.dotted = false;
        swapDl.shader = "Transparent/Diffuse";
        swapDl.textureScale = 3.6f;
        swapDl.baseScrollSpeed = scrollSpeed;
        swapDl.Init();

        // fade out
        float duration = 0.5f;
        float startTime = Time.time; // for interpolation
        // Endpoints follow both cars each frame while alpha falls linearly from 1 to 0: 0.25
        // seconds in, t is 0.5 and alpha is 0.5.
        while (Time.time <= startTime + duration)
        {
            swapDl.from = this.gameObject.transform.position;
            swapDl.to = targetPlayer.transform.position;

            float elapsed = (Time.time - startTime);
            float t = elapsed/duration;
            swapDl.ChangeColor( new Color( c.r, c.g, c.b, Mathf.Lerp(1, 0, t)));
            yield return null;
        }

        CleanUp();

    }



}
