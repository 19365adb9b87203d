/*
 * Gives the user a short speed boost. A press spends one use and attaches a SpeedAdjustAttacher.
 * It also spawns an expanding circle in the player's colour at the player's position. The lock is
 * released after the boost duration plus postUseDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class power_up_boost : UserActivatedPowerUp {

	private float duration;
	private float forceIncrease;

	public power_up_boost () {
		duration = 1;
		forceIncrease = 4;
	}

    private AudioClip activateSound;

    public override void Awake () {
        base.Awake();
        activateSound = (AudioClip) Resources.Load("power_ups/boost/activate", typeof(AudioClip));
    }
	
	
	public virtual IEnumerator ActionButtonPressed() {
        if (usesRemaining > 0 && !beingUsedRightNow) {
            
            AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position, 0.5f);
            
            beingUsedRightNow = true;
		    // A new attacher component is added on every use; its settings are the one-second
		    // decay time and the adjustment of 4.
		    SpeedAdjustAttacher at = (SpeedAdjustAttacher) gameObject.AddComponent(typeof(SpeedAdjustAttacher));
		    at.decayTime = duration;
		    at.maxAdjust = forceIncrease;

            usesRemaining--;

            GameObject CircleDrawer = (GameObject)Resources.Load("prefabs/circle/CircleDrawer", typeof(GameObject));
            GameObject go = (GameObject)Instantiate(CircleDrawer, gameObject.transform.position, Quaternion.identity);
            DrawExpandingCircle cdscript = (DrawExpandingCircle) go.GetComponent(typeof(DrawExpandingCircle));
            
            cdscript.color = playerController.playerTemplate.color;
            cdscript.maxScale = 15;

            // Total lock time here is 1 second plus postUseDelay.
            yield return new WaitForSeconds (duration);
            yield return new WaitForSeconds (postUseDelay);
            beingUsedRightNow = false;
        }
	}
}
