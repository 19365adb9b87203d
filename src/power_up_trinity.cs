/*
 * Splits the player into three dots: the original plus two clones made by Director, pushed
 * sideways in opposite directions relative to the "goal" object. A spawned trinityBehaviour waits
 * duration, then keeps the dot nearest the Goal-tagged object and removes the others. If a player
 * with this owner's index reaches the goal first, the other same-index players are destroyed and
 * the timer object is removed. RaceHasEnded also removes the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class power_up_trinity : UserActivatedPowerUp
{
	public float duration;
	public float force;
	/// <summary>
	/// Slot 0 is always this player's own object; slots 1 and 2 hold the clones.
	/// </summary>
	public GameObject[] dots;
	private WorldBuilder worldBuilder;
	private Settings settings;
	private Helpers helpers;
	public Director director;
	public AudioClip activateSound;
	public AudioClip deactivateSound;
	private GameObject trinityBehaviourPrefab;

	public power_up_trinity()
	{
		duration = 12;
		force = 100;
	}

	public override void Awake()
	{
		base.Awake();
		worldBuilder = (WorldBuilder)GameObject.Find("Base").GetComponent(typeof(WorldBuilder));
		settings = (Settings)GameObject.Find("Base").GetComponent(typeof(Settings));
		helpers = (Helpers)GameObject.Find("Base").GetComponent(typeof(Helpers));
		director = (Director)GameObject.Find("Base").GetComponent(typeof(Director));
		activateSound = (AudioClip)Resources.Load("power_ups/trinity/activateSound", typeof(AudioClip));
		deactivateSound = (AudioClip)Resources.Load("power_ups/trinity/deactivateSound", typeof(AudioClip));
		dots = new GameObject[3];
	}

	public virtual void ActionButtonPressed()
	{
		if (usesRemaining > 0 && !beingUsedRightNow)
		{
			beingUsedRightNow = true;
			GameObject cursor = GameObject.Find("goal");
			// Unit direction from this player to the object named "goal".
			Vector3 to = (cursor.transform.position - gameObject.transform.position).normalized;
			// Two perpendiculars in the XY plane; for a direction of (1, 0, 0), left is (0, -1, 0)
			// and right is (0, 1, 0).
			Vector3 left = new Vector3(to.y, to.x * -1, to.z);
			Vector3 right = new Vector3(to.y * -1, to.x, to.z);
			int index = playerController.index;
			dots[0] = gameObject;
			// Player templates are looked up at index - 1, so indices start at 1. Both clones
			// share the owner's index and count as the same player.
			dots[1] = director.CreatePlayer(index, settings.playerTemplates[index - 1].color);
			dots[2] = director.CreatePlayer(index, settings.playerTemplates[index - 1].color);
			PlayerController pc1 = (PlayerController)dots[1].GetComponent(typeof(PlayerController));
			PlayerController pc2 = (PlayerController)dots[2].GetComponent(typeof(PlayerController));
			// All three dots start at the original's position.
			foreach (GameObject p in dots)
			{
				p.transform.position = gameObject.transform.position;
			}
			// Added to any force already acting on each clone, so the two separate in opposite
			// directions.
			pc1.externalForce = pc1.externalForce + (Vector2)(left * force);
			pc2.externalForce = pc2.externalForce + (Vector2)(right * force);
			pc1.confinePlayerToStartRegion = playerController.confinePlayerToStartRegion;
			pc2.confinePlayerToStartRegion = playerController.confinePlayerToStartRegion;
			// The timer runs on its own object, so destroying that object stops the coroutine
			// before EndSequence.
			trinityBehaviourPrefab = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("power_ups/trinity/trinityBehaviourPrefab", typeof(GameObject)));
			trinityBehaviour behaviour = (trinityBehaviour)trinityBehaviourPrefab.GetComponent(typeof(trinityBehaviour));
			behaviour.parentScript = this;
			behaviour.StartCoroutine(behaviour.StartTimer());
			AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position, 0.2f);
		}
	}

	public virtual void PlayerReachedGoal(GameObject winningPlayer)
	{
		PlayerController pc = (PlayerController)winningPlayer.GetComponent(typeof(PlayerController));
		// True for a win by the original or by either clone, because they share an index.
		if (pc.index == playerController.index)
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			int count = 0;
			foreach (GameObject p in players)
			{
				if (p != winningPlayer)
				{
					PlayerController player = (PlayerController)p.GetComponent(typeof(PlayerController));
					if (player.index == pc.index)
					{
						StartCoroutine(DestroyWithABurst(p, count * 0.3f));
						count++;
					}
				}
			}
			if (trinityBehaviourPrefab != null)
				Destroy(trinityBehaviourPrefab);
		}
	}

	public virtual IEnumerator DestroyWithABurst(GameObject p, float f)
	{
		GameObject burst = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("power_ups/trinity/playerBurst", typeof(GameObject)), p.transform.position, Quaternion.identity);
		director.DestroyPlayer(p);
		Destroy(burst, 2f);
		// All the work happens before this first yield, so it runs at once when StartCoroutine is
		// called.
		yield return null;
	}

	public virtual void RaceHasEnded()
	{
		// Removing the timer object prevents EndSequence from culling dots after the race.
		Destroy(trinityBehaviourPrefab);
	}
}
