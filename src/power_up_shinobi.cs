/*
 * Gives a player a limited-use vertical jump. JoystickInput stores the last stick vector, and each
 * action press moves the player up or down the screen and spends one use.
 */
using UnityEngine;
using System.Collections;

public class power_up_shinobi : UserActivatedPowerUp {
	
	public float distance = 900;
	public AudioClip activateSound;
	public AudioClip deactivateSound;
	public Vector2 refDirection = Vector2.zero;
	public Vector2 lastJoystickInput = Vector2.zero;
	public bool has_teleported;

	public override void Awake(){
		base.Awake();
		activateSound = (AudioClip)Resources.Load("power_ups/shinobi/activateSound", typeof(AudioClip));

	}
	
	public virtual void JoystickInput(Vector2 v){
		lastJoystickInput = v;
	}
	

	//You must return your co-routine as IEnumerator
	public virtual IEnumerator ActionButtonPressed() {
		
		if(usesRemaining > 0){
			
			Vector3 upScreenVector = new Vector3(0,1,0);
			Vector3 downScreenVector =  new Vector3(0,-1,0);
			

			// Only a negative stick y jumps down; zero or positive jumps up. Translate works in
			// local space, so the world direction is converted first, and the step is distance ×
			// deltaTime, e.g. 900 × 1/60 = 15 units.
			if(lastJoystickInput.y < 0)
				gameObject.transform.Translate(Time.deltaTime * transform.InverseTransformDirection(downScreenVector * distance));
			else
				gameObject.transform.Translate(Time.deltaTime * transform.InverseTransformDirection(upScreenVector * distance));
			
			
			usesRemaining--;

			AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position,0.2f);
		}
		
		// Input is re-enabled even when no uses remain.
		playerController.inputIsDisabled = false;
		
		yield return new WaitForSeconds(postUseDelay);
	}
}
