/*
 * Spends a charge to spawn a screen whose ts_behaviour slows the game clock. The lock stays held
 * until that behaviour calls TsIsFinished, which then waits postUseDelay before releasing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class power_up_timestretch : UserActivatedPowerUp
{
	private float slowDownFactor;
	private float duration;

	public power_up_timestretch()
	{
		slowDownFactor = 0.3f;
		duration = 6;
	}

	public virtual void ActionButtonPressed()
	{
		if (usesRemaining > 0 && !beingUsedRightNow)
		{
			beingUsedRightNow = true;
			usesRemaining -= 1;
			// The screen's ts_behaviour runs the slowdown coroutine itself and receives this
			// script so it can report back.
			GameObject screen = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("power_ups/time_stretch/Screen", typeof(GameObject)));
			ts_behaviour behaviour = (ts_behaviour)screen.GetComponent(typeof(ts_behaviour));
			behaviour.duration = duration;
			behaviour.slowDownFactor = slowDownFactor;
			behaviour.powerUpScript = this;
			behaviour.StartCoroutine(behaviour.Go());
		}
	}

	public virtual IEnumerator TsIsFinished()
	{
		// ts_behaviour has already reset timeScale to 1 before it calls back, so this wait is
		// measured at normal speed.
		yield return new WaitForSeconds(postUseDelay);
		beingUsedRightNow = false;
	}
}
