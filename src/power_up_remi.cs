/*
 * Each frame, scales the player's force by its distance to the nearest other player and spins the
 * circle to match.
 */
using UnityEngine;

public class power_up_remi : AlwaysOnSpeedMod {
	
	private float forceChangedMax = 1.4f;
	private float forceChangedMin = 0.95f;
	
	private float maxDistance = 200;
	private float minDistance = 1;
	
	private float forceMultiplier;
	
	public override void Awake(){
		base.Awake();
	}

	public virtual void Start (){
		AddCircle();
    }

    public virtual void Update (){
		// The distance goes to helpers.GetCoefficient with the 1–200 range and the 1.4 and 0.95
		// multipliers.
		forceMultiplier = helpers.GetCoefficient(DistanceToNearestPlayer(),minDistance,maxDistance,forceChangedMax,forceChangedMin);

		playerController.forceMultiplier = forceMultiplier;
		UpdateCircle();
    }
	
	public virtual float DistanceToNearestPlayer(){
		// With no other player, Infinity is returned.
		float distance = Mathf.Infinity;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for(int j = 0; j < players.Length; j++) { 
			if(players[j] != gameObject){
				float dist = Vector3.Distance(players[j].transform.position,gameObject.transform.position);
				if(dist < distance){
					distance = dist;
				}
				
			}
		}
		return distance;
	}
	
	public virtual void UpdateCircle(){
		// The spin speed is the multiplier minus one: 1.4 gives 0.4, and 0.95 gives -0.05, which
		// reverses the spin.
		SetCircleRotateSpeed(forceMultiplier-1);
	}
	
}
