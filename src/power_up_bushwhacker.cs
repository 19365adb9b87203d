/*
 * Fires a projectile the player can detonate to turn terrain back to the neutral surface. Pressing
 * aims with the target line, and releasing launches a BushBomb toward targetPoint and spends a
 * use. Pressing again while the bomb exists detonates it. The detonation raycasts along z to find
 * the terrain under the bomb, whacks it and plays effects coloured by that terrain. WhackSurface
 * and ProcessOverlappingSurfaces then spread the change through overlapping surfaces of the same
 * hit type. Update releases the lock when the bomb has disappeared before detonation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BushBomb : MonoBehaviour {
    
    [HideInInspector]
    public float speed;
    private Helpers helpers;

    void Start () {
        helpers = (Helpers) GameObject.Find ("Base").GetComponent(typeof(Helpers));
    }


    public void setSpeed (float s) {
        speed = s;
    }

    void Update () {
        // Translate uses local space by default, so the bomb flies along the direction LookAt gave
        // it at launch.
        transform.Translate (Time.deltaTime * (Vector3.forward * speed));
        helpers.DestroyIfOutOfWorldBounds(gameObject);
    }
}


[System.Serializable]
public class bushBombLaunchBlast : MonoBehaviour {
    void Start () {
        animation.Play ("bushBombLaunchBlast");
    }

    void HasFinished() {
        Destroy (gameObject);
    }

}

[System.Serializable]
public class bushBombRotate : MonoBehaviour {
    void Update () {
        // Mathf.Repeat keeps the per-frame angle within 0 to 360.
        gameObject.transform.RotateAround(gameObject.transform.up, Mathf.Repeat(Time.deltaTime * 10, 360));
    }
}

[System.Serializable] 
public class power_up_bushwhacker : ProjectilePowerUp {

    public float speed = 100;
    public float size = 30;

    public Surface neutralSurface;
    public SurfaceType targetSurface;
    public bool waitingForOverlappingSurfaces = false;
    public ArrayList surfaceQueue; // queue of terrains waiting to be WhackSurface-ed

    private GameObject bushBomb;
    private bool bombInFlight; // launched and not yet detonated

    private WorldBuilder worldBuilder;
    private Settings settings;
    private Director director;

    private AudioClip activateSound;
    private AudioClip detonateSound;
    private GameObject launchBlast;

    public override void Awake () {
        base.Awake();
        worldBuilder = (WorldBuilder) GameObject.Find ("Base").GetComponent(typeof(WorldBuilder));
        director = (Director) GameObject.Find ("Base").GetComponent(typeof(Director));
        settings = (Settings) GameObject.Find ("Base").GetComponent(typeof(Settings));

        activateSound = (AudioClip) Resources.Load("power_ups/bushwhacker/launchSound", typeof(AudioClip));
        detonateSound = (AudioClip) Resources.Load("power_ups/bushwhacker/sound/bushwhackerdetonate", typeof(AudioClip));

    }

    public virtual void Start () {
        gameObject.AddComponent(typeof(DrawLine));
        dl = (DrawLine) gameObject.GetComponent(typeof(DrawLine));
        // The first entry in settings.surfaces is treated as the neutral surface that whacked
        // terrain becomes.
        neutralSurface = settings.surfaces[0];
    }

    public virtual IEnumerator ActionButtonPressed () {
        // The first branch only aims; the launch itself waits for the button release. The second
        // branch detonates only when a bomb exists and the power-up is marked in use.
        if (usesRemaining > 0 && !beingUsedRightNow)
            ShowTargetLine ();
        else if (bushBomb != null && beingUsedRightNow) { // detonate
            AudioSource.PlayClipAtPoint(detonateSound, Camera.main.transform.position, 0.5f);
            Color color = Color.white;


            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(bushBomb.transform.position + new Vector3(0,0,1), new Vector3 (0,0,1), out hit)) { // Shoot ray forwards past the bushbomb and see what texture it collides with
                if (hit.collider.gameObject.tag == "Terrain") {
                    SurfaceController sc = (SurfaceController) hit.collider.gameObject.GetComponent(typeof(SurfaceController));
                    // Stays white when the ray hits nothing or hits a non-Terrain object.
                    color = sc.template.color;
                    targetSurface = sc.type;
                    WhackSurface (hit.collider.gameObject);
                }
            }

            GameObject blast = (GameObject) Instantiate((GameObject) Resources.Load("power_ups/bushwhacker/LaunchBlast"));
            GameObject implode = (GameObject) Instantiate((GameObject) Resources.Load("power_ups/bushwhacker/implodeBurst"));

            AudioSource.PlayClipAtPoint(detonateSound, Camera.main.transform.position, 0.1f);
            blast.transform.position = bushBomb.transform.position;
            blast.transform.rotation = gameObject.transform.rotation;

            Vector3 blastPosition = blast.transform.position;
            // Both effects sit one unit lower in z than the player, matching the offset used at
            // launch.
            blastPosition.z = gameObject.transform.position.z -1;
            blast.transform.position = blastPosition;

            implode.transform.position = bushBomb.transform.position;
            implode.transform.rotation = gameObject.transform.rotation;

            Vector3 implodePosition = implode.transform.position;
            implodePosition.z = gameObject.transform.position.z -1;
            implode.transform.position = implodePosition;

            // The implode effect is removed after 1.5 seconds.
            Destroy (implode, 1.5f);

            ParticleSystem sys = (ParticleSystem) implode.GetComponent(typeof(ParticleSystem));
            sys.renderer.material.color = color;

            Destroy (bushBomb);
            bombInFlight = false;
				
			Camera.main.animation.Play("camShake"); // Shake the camera to simulate a powerful whack
            
            yield return new WaitForSeconds(postUseDelay);
            beingUsedRightNow = false;
        }
    }

    public virtual void ActionButtonReleased () {
        HideTargetLine();
        if (usesRemaining > 0 && ! beingUsedRightNow) {
            // Both flags are set together; Update clears them if the bomb vanishes, and detonation
            // clears them after postUseDelay.
            beingUsedRightNow = bombInFlight = true;

            AudioSource.PlayClipAtPoint (activateSound, Camera.main.transform.position, 0.1f);

            bushBomb = (GameObject) Instantiate((GameObject) Resources.Load("power_ups/bushwhacker/bushbombwrapper"));
            bushBomb.transform.position = gameObject.transform.position;
            Vector3 tarPoint = targetPoint;
            // Matching z keeps LookAt from tilting the bomb out of the play plane; -forward is
            // given as the up direction.
            tarPoint.z = bushBomb.transform.position.z;
            bushBomb.transform.LookAt(tarPoint, Vector3.forward*-1);
            BushBomb bushBombScript = (BushBomb) bushBomb.GetComponent(typeof(BushBomb));
            bushBombScript.setSpeed (speed); // speed set 

            launchBlast = (GameObject)Instantiate((GameObject) Resources.Load("power_ups/bushwhacker/LaunchBlast"));
            // The launch effect appears 5 units ahead of the player along its facing.
            launchBlast.transform.position = transform.position + transform.forward * 5;
            launchBlast.transform.rotation = gameObject.transform.rotation;
            
            Vector3 launchBlastPosition = launchBlast.transform.position;
            launchBlastPosition.z = gameObject.transform.position.z -1;
            launchBlast.transform.position = launchBlastPosition;

            usesRemaining--;
        }
    }

    public virtual void PlayerReachedGoal (GameObject winningPlayer) {
        PlayerController pc = (PlayerController) winningPlayer.GetComponent(typeof(PlayerController));
        // Players are compared by index, not by object reference.
        if (pc.index == playerController.index) {
            if (launchBlast != null)
                Destroy(launchBlast);
        }
    }

    public override void CleanUp () {
        if (launchBlast != null)
            Destroy(launchBlast);
        if (bushBomb != null)
            Destroy (bushBomb);
        HideTargetLine();
    }

    public override void Update () {
        base.Update();
        // A bomb that left the world bounds before it was detonated frees the lock.
        if (bombInFlight && bushBomb == null)
            bombInFlight = beingUsedRightNow = false;
    }

    public virtual void WhackSurface (GameObject surface) {
        SurfaceController sc = (SurfaceController) surface.GetComponent(typeof(SurfaceController));
        // Surfaces already of the neutral type are skipped, which stops the spread from revisiting
        // them.
        if (sc.type != neutralSurface.name) {
            sc.SetType (neutralSurface);
            // The surface controller reports back, through this component, to
            // ProcessOverlappingSurfaces with an array of the parent and its overlapping surfaces.
            sc.StartCoroutine("GetOverlappingSurfaces", (Component) this);
        }
    }

    public virtual void ProcessOverlappingSurfaces (UnityScript.Lang.Array arr) {
        GameObject parent = (GameObject) arr[0];
        ArrayList surfaces = (ArrayList) arr[1];
        ArrayList touching = null;
        // The loop below runs over this copy rather than over the received list.
        touching = new ArrayList ();

        foreach (GameObject child in surfaces) {
            touching.Add (child);
        }

        foreach (GameObject child in touching) {
            if (child != null) {
                SurfaceController scscript = (SurfaceController) child.GetComponent(typeof(SurfaceController));
                // Only surfaces matching the type hit at detonation are whacked. Each one turns
                // neutral before its own neighbours are queried, so the spread covers a connected
                // patch of that type and stops at other types.
                if (scscript.type == targetSurface)
                    WhackSurface (child);
            }
        }
    }
}
