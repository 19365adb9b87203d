/*
 * Slows the whole game by setting Time.timeScale to slowDownFactor, plays fade animations, and
 * restores normal speed afterward. When HasFadedOut is called, it tells the owning power-up to
 * start its cool-down and removes this screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ts_behaviour : MonoBehaviour
{
	[HideInInspector]
	public float slowDownFactor;
	[HideInInspector]
	public float duration;
	[HideInInspector]
	public float adjustedDuration;
	[HideInInspector]
	public power_up_timestretch powerUpScript;

	public virtual void Start()
	{
		// Centres the screen at the origin, one unit past the camera's z.
		gameObject.transform.position = new Vector3(0, 0, Camera.main.transform.position.z + 1);
	}

	public virtual IEnumerator Go()
	{
		// WaitForSeconds counts scaled time, so with 0.3 and 6 the wait is 1.8 scaled seconds,
		// which is 6 real seconds at timeScale 0.3.
		adjustedDuration = slowDownFactor * duration;
		gameObject.animation.Play("ts_fadein");
		Time.timeScale = slowDownFactor;
		Debug.Log("slowDownFactor:" + slowDownFactor);
		Debug.Log("adjustedDuration:" + adjustedDuration);
		yield return new WaitForSeconds(adjustedDuration);
		Time.timeScale = 1;
		gameObject.animation.Play("ts_fadeout");
	}

	public virtual void HasFadedOut()
	{
		Debug.Log("has faded out called");
		// The coroutine runs on the power-up, so it keeps going after this object is destroyed on
		// the next line.
		if (powerUpScript != null)
			powerUpScript.StartCoroutine(powerUpScript.TsIsFinished());
		UnityEngine.Object.Destroy(gameObject);
	}
}
