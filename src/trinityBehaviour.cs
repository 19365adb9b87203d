/*
 * Timer for the trinity power-up. After the parent's duration, it finds which dot is nearest the
 * Goal-tagged object, passes every other slot to the parent's DestroyWithABurst, and plays the
 * deactivate sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class trinityBehaviour : MonoBehaviour
{
	public power_up_trinity parentScript;

	public virtual IEnumerator StartTimer()
	{
		yield return new WaitForSeconds(parentScript.duration);
		EndSequence();
	}

	public virtual void EndSequence()
	{
		float minDist = float.PositiveInfinity;
		int i = 0;
		int bestIndex = 0;
		GameObject goal = GameObject.FindGameObjectWithTag("Goal");
		Vector3 goalLocation = goal.transform.position;
		// Null dots are skipped, but i still advances so bestIndex matches a slot in the array.
		foreach (GameObject obj in parentScript.dots)
		{
			if (obj != null)
			{
				float dist = (obj.transform.position - goalLocation).magnitude;
				// A strict comparison, so on a tie the earlier dot (the original in slot 0) is
				// kept.
				if (!(dist >= minDist))
				{
					minDist = dist;
					bestIndex = i;
				}
			}
			i++;
		}
		int count = 0;
		foreach (GameObject p in parentScript.dots)
		{
			if (count != bestIndex)
				parentScript.StartCoroutine(parentScript.DestroyWithABurst(p, 0));
			count++;
		}
		AudioSource.PlayClipAtPoint(parentScript.deactivateSound, Camera.main.transform.position, 0.1f);
	}
}
