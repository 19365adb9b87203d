/*
 * Gives a player a steerable missile power-up. Pressing the action button shows a target line, and
 * releasing it fires a missile toward targetPoint while kicking the shooter back. The next press
 * detonates the missile, pushes every "Player"-tagged object away from the blast and plays screen
 * effects. The missileInFlight and beingUsedRightNow flags gate these steps, and Update releases
 * them if the missile disappears on its own.
 */
using UnityEngine;
using System.Collections;

public class power_up_missile : ProjectilePowerUp {
	
	public float speed = 60;
	public float size = 30;

	public float maxForce = 400;
	public float minForce;
	public float maxDistance = 120;
	public float minDistance;
	
	public float kickBackForce = 50;
	
	private GameObject missile;
	private bool missileInFlight; // launched and not yet detonated
	private GameObject trail;
	
	private WorldBuilder worldBuilder;
	
	private Director director;
	
	private AudioClip activateSound;
	private AudioClip detonateSound;
	
	private GameObject launchBlast;
	
	private GameObject blastRadius;
	
	public override void Awake(){
		base.Awake();
		director = (Director)GameObject.Find("Base").GetComponent(typeof(Director));
		activateSound = (AudioClip)Resources.Load("power_ups/missile/launchSound", typeof(AudioClip));
		detonateSound = (AudioClip)Resources.Load("power_ups/missile/detonateSound-2", typeof(AudioClip));
	}
	
	
	
	public override void Update(){
		base.Update();
		// A missile that left the world bounds before it was detonated frees the lock.
		if(missileInFlight && missile == null){
			missileInFlight = beingUsedRightNow = false;
		}
	}
				
	/// <summary>
	/// With uses left and no shot active, a press only shows the aim, and the launch happens in
	/// ActionButtonReleased. While a missile exists, the same press detonates it instead.
	/// </summary>
	public virtual IEnumerator ActionButtonPressed(){
		if(usesRemaining > 0 && !beingUsedRightNow)
		{
			ShowTargetLine();
		}
		else if(missile != null && beingUsedRightNow)
		{
			((ParticleSystem)trail.GetComponent(typeof(ParticleSystem))).Stop();
			Destroy(trail, 2);
			AudioSource.PlayClipAtPoint(detonateSound, Camera.main.transform.position, 0.3f);
			// Unity defers Destroy until the end of the frame, so the missile's position is still
			// read below for the push, the lines and the blast circle.
			Destroy(missile);
			missileInFlight = false;
			// Stays true through postUseDelay so no new shot starts before the coroutine ends;
			// missileInFlight is already false, so Update will not clear this early.
			beingUsedRightNow = true;
			
			
			
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject player in players){
				// The push strength comes from the player's distance to the blast, passed to
				// helpers.GetCoefficient together with the distance and force bounds.
				float resultForce = helpers.GetCoefficient((player.transform.position-missile.transform.position).magnitude,minDistance,maxDistance,maxForce,minForce);
				
				PlayerController pc = (PlayerController)player.GetComponent(typeof(PlayerController));
				// The direction is flattened to x/y and normalized, so it points away from the
				// blast and only resultForce sets its strength.
				Vector2 directionVector = new Vector2(player.transform.position.x - missile.transform.position.x,player.transform.position.y-missile.transform.position.y).normalized;
				pc.externalForce += directionVector*resultForce;
				
			}
			
			blastRadius = (GameObject)Instantiate((GameObject)Resources.Load("power_ups/missile/MissileBlastCircle", typeof(GameObject)));
					
			
			GameObject holder = new GameObject();
			
			
			
			// Thirty white lines shoot from the blast toward random far points, and each one is
			// removed by its own RemoveLine coroutine.
			for (int i = 0; i < 30; i++){
				DrawLine dl2 = (DrawLine)gameObject.AddComponent(typeof(DrawLine));
				dl2.from = missile.transform.position;
				dl2.to = new Vector3(UnityEngine.Random.Range(-10000,10000),UnityEngine.Random.Range(-10000,10000),missile.transform.position.z);
				dl2.color = Color.white;
				dl2.Init();
				dl2.vectorLine.vectorObject.transform.parent = holder.transform;
						
				StartCoroutine(RemoveLine(dl2));
				
			}
				
			blastRadius.transform.position = missile.transform.position;
					
				
			// The blast circle sits one z unit below the missile's depth.
			float z = missile.transform.position.z-1;
			var bPosition = blastRadius.transform.position;
			bPosition.z = z;
			blastRadius.transform.position = bPosition;
			
			Camera.main.animation.Play("camShake");
			//hit screen
			GameObject screen = (GameObject)Instantiate((GameObject)Resources.Load("power_ups/missile/screen", typeof(GameObject)));
			
			// The flash overlay takes its depth from the director and is destroyed after one
			// second.
			float depth = director.ReturnAndUpdateDepthForAdditionalTerrain();
			
			float g = depth;
			
			var sPosition = screen.transform.position;
			sPosition.z = g; 
			screen.transform.position = sPosition;
			Destroy(screen, 1);
			
			
			yield return new WaitForSeconds(postUseDelay);
			beingUsedRightNow = false;
			
		}
	}
	
	
	/// <summary>
	/// Erases the drawn line after 0.07 s, then frees it and removes the component 0.1 s later.
	/// </summary>
	public virtual IEnumerator RemoveLine(DrawLine drawLine){
		yield return new WaitForSeconds(0.07f);
		drawLine.RemoveLine();
		yield return new WaitForSeconds(0.1f);
		drawLine.CleanUp();
		Destroy(drawLine);
		
	}
	
	public virtual void ActionButtonReleased(){
		HideTargetLine();
		if(usesRemaining > 0 && !beingUsedRightNow)
		{
			// Both flags are set together so that the next press detonates, and Update can unlock
			// them if the missile vanishes.
			beingUsedRightNow = missileInFlight = true;
			
			AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position,0.1f);
			
			missile = (GameObject)Instantiate((GameObject)Resources.Load("power_ups/missile/MissileWrapper2", typeof(GameObject)));
			missile.transform.position = gameObject.transform.position;

			trail = (GameObject)Instantiate((GameObject)Resources.Load("power_ups/missile/particleTrailHolder", typeof(GameObject)));
			follow f = (follow)trail.GetComponent(typeof(follow));
			f.toBeFollowed = missile;
			Vector3 pos = targetPoint;
			pos.z = missile.transform.position.z;
			// The target's z is matched to the missile's z so that LookAt turns the missile within
			// the play plane.
			missile.transform.LookAt(pos);
			Missile m = (Missile)missile.GetComponent(typeof(Missile));
			m.setSpeed(speed);
			
			launchBlast = (GameObject)Instantiate((GameObject)Resources.Load("power_ups/missile/LaunchBlast", typeof(GameObject)));
			
			// The launch flash appears 5 units ahead of the player, faces the same way and sits
			// one z unit below.
			launchBlast.transform.position = gameObject.transform.position + gameObject.transform.forward*5;
			launchBlast.transform.rotation = gameObject.transform.rotation;
			float z = gameObject.transform.position.z-1;
			var pos2 = launchBlast.transform.position;
			pos2.z = z; 
			launchBlast.transform.position = pos2;
			
			
			usesRemaining--;
			// The kickback pushes the shooter opposite its facing by kickBackForce.
			playerController.externalForce += ((Vector2)gameObject.transform.forward*-1*kickBackForce);
			 
		}
	}
	
	public virtual void PlayerReachedGoal(GameObject winningPlayer){
		PlayerController c = (PlayerController)winningPlayer.GetComponent(typeof(PlayerController));
		// Only the launch flash of the winning player's own missile is removed.
		if(c.index == playerController.index){
			if(launchBlast != null){
				Destroy(launchBlast);
			}
		}
	}
	
	public override void CleanUp(){
		base.CleanUp();
		if(launchBlast != null){
				Destroy(launchBlast);
			}
		if(missile != null){
			Destroy(missile);
		}
		HideTargetLine();
	}
	
}
