/*
 * On each press with uses left, triggers a sound event, shakes the camera and draws a large circle
 * at the goal. While the power-up is marked in use, Update pulls the tagged Goal object toward the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class power_up_safa : UserActivatedPowerUp {

    private AudioEventSingleton audioEventSingleton;

    public float speed = 3;
    public AudioClip activateSound;
    public GameObject goal;
    
    public override void Awake () {
        base.Awake();
        activateSound = (AudioClip) Resources.Load("power_ups/safa/activateSound", typeof(AudioClip));
        goal = GameObject.FindWithTag ("Goal");
        audioEventSingleton = AudioEventSingleton.GetInstance();
    }

    public virtual void ActionButtonPressed () {
        // Only the remaining uses gate activation; beingUsedRightNow is set but not checked, so
        // presses keep working until uses run out.
        if (usesRemaining > 0) {
            beingUsedRightNow = true;
            usesRemaining--;


            audioEventSingleton.TriggerEvent ("safa_activate", 1f);

			Camera.main.animation.Play("camShake"); // Shake the camera to simulate a powerful whack

            GameObject CircleDrawer = (GameObject)Resources.Load("prefabs/circle/CircleDrawer", typeof(GameObject));
            GameObject go = (GameObject)Instantiate(CircleDrawer, goal.transform.position, Quaternion.identity);
            DrawExpandingCircle cdscript = (DrawExpandingCircle) go.GetComponent(typeof(DrawExpandingCircle));
            cdscript.color = playerController.playerTemplate.color;
            // A much larger circle than the boost's scale of 15, centred on the goal.
            cdscript.maxScale = 200;
            cdscript.width = 10;
        }
    }

    public virtual void Update () {
		if (beingUsedRightNow) { 
			// Pointing from the goal to the player moves the goal toward the player at speed units
			// per second. With speed 3 and a 60-frame second, that is 0.05 units per frame.
			Vector3 targetVector = gameObject.transform.position - goal.transform.position;
			Vector3 directionVector = targetVector / targetVector.magnitude;
            Vector3 motion = directionVector * speed;
            motion.z = 0;
            goal.transform.position = goal.transform.position + (Time.deltaTime * motion); // We don't want to overwrite our z position with the goal z position, so only add x and y
        }
        
    }

}
