/*
 * Fades its material from transparent to opaque over duration seconds, counted from the moment Go
 * records startTime, then destroys itself. IsBlack destroys it at once.
 */
using System;
using UnityEngine;

[Serializable]
public class visionScreenBehaviour : MonoBehaviour
{
	public float duration;
	public float startTime;

	public virtual void Start()
	{
		int alpha = 0;
		Color color = gameObject.renderer.material.color;
		color.a = alpha;
		gameObject.renderer.material.color = color;
	}

	public virtual void Go()
	{
		// Until this is called, startTime stays 0, so elapsed time is counted from the start of
		// the game.
		startTime = Time.time;
	}

	public virtual void IsBlack()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Update()
	{
		float elapsed = Time.time - startTime;
		float progress = elapsed / duration;
		// Lerp clamps progress to the range 0 to 1; with duration 2 and one second elapsed, alpha
		// is 0.5.
		float alpha = Mathf.Lerp(0, 1f, progress);
		Color color = gameObject.renderer.material.color;
		color.a = alpha;
		gameObject.renderer.material.color = color;
		if (!(elapsed < duration))
			UnityEngine.Object.Destroy(gameObject);
	}
}
