/*
 * Pushes every other object tagged Player away from the user in the xy plane, with a force that
 * falls off linearly with distance. Each activation spends one use, then spawns a blast-circle
 * prefab just in front of the user and shakes the camera. The busy flag stays set for
 * postUseDelay, so presses during that time do nothing. blastBlastBehaviour plays its own
 * animation and removes its object once HasFinished runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class blastBlastBehaviour : MonoBehaviour {
    
    void Start () {
        animation.Play ("blast2");
    }

    /// <summary>
    /// Destroys the whole GameObject this behaviour sits on, not just the component.
    /// </summary>
    void HasFinished() {
        Destroy(gameObject);
    }
}

[System.Serializable]
public class power_up_blast : UserActivatedPowerUp {
    
	
	public float maxForce;
	public float minForce;
	
	public float maxDistance;
	public float minDistance;
	
	private float forceRange;
	private float distanceRange;
	
	private GameObject blastRadius;

    private AudioClip activateSound;
	
	/// <summary>
	/// Only the maxima get defaults here. minForce and minDistance stay 0 unless the inspector sets
	/// them, so by default the force runs from 300 at distance 0 down to 0 at distance 120.
	/// </summary>
	public power_up_blast () {
		maxForce = 300;
		maxDistance = 120;
	}

    public override void Awake () {
        base.Awake();
        // Ranges come from the field values set in the inspector, which are in place by Awake.
        forceRange = maxForce - minForce;
        distanceRange = maxDistance - minDistance;
        activateSound = (AudioClip) Resources.Load("power_ups/blast/activateSound", typeof(AudioClip));
    }


	public virtual IEnumerator ActionButtonPressed () {
        if (usesRemaining > 0 && ! beingUsedRightNow) {
            beingUsedRightNow = true;
            AudioSource.PlayClipAtPoint (activateSound, Camera.main.transform.position, 0.2f);
		    GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
		    foreach (GameObject player in players) {
			    if (player != gameObject) {
				    // Example with the defaults: a player 30 away gives a distance ratio of 0.25,
				    // a reversed ratio of 0.75 and a force of 225. Anyone beyond 120 is clamped
				    // and gets minForce.
				    float clampedDistance = Mathf.Clamp ((player.transform.position - gameObject.transform.position).magnitude, minDistance, maxDistance);
				    float distanceRatio = (clampedDistance - minDistance) / distanceRange;
				    float reversedRatio = 1.0f - distanceRatio;
				    float resultForce = forceRange * reversedRatio + minForce;	
				
				    PlayerController pc = (PlayerController) player.GetComponent(typeof(PlayerController));
				    // Only x and y are used, so the push never has a z part.
				    Vector2 directionVector = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y).normalized;
				    pc.externalForce += (directionVector * resultForce);
			    }
            }

            usesRemaining--;

            blastRadius = (GameObject) Instantiate((GameObject) Resources.Load("power_ups/blast/BlastCircle", typeof(GameObject)));
            blastRadius.transform.position = gameObject.transform.position;
            blastRadius.transform.rotation = gameObject.transform.rotation;

            Vector3 blastPosition = blastRadius.transform.position;
            // Moving the circle one unit lower in z than the user places it in front of the player
            // along the z axis.
            blastPosition.z = gameObject.transform.position.z-1;
            blastRadius.transform.position = blastPosition;

            Camera.main.animation.Play ("camShake"); // Shake the camera to simulate a powerful whack
            
            yield return new WaitForSeconds(postUseDelay);
            beingUsedRightNow = false;
        }
		
	}
}
