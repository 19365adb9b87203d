/*
 * Shows an averaged frames-per-second reading in the attached GUIText, refreshed every
 * updateInterval seconds. Start removes the object when Settings.showFps is off, and disables the
 * script when no GUIText is present.
 */
using System;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	private Settings settings;

	public fps()
	{
		updateInterval = 0.5f;
	}

	public virtual void Start()
	{
		GameObject baseObject = GameObject.Find("Base");
		settings = (Settings)baseObject.GetComponent(typeof(Settings));
		if (!settings.showFps)
		{
			// Destroy is deferred to the end of the frame, so the GUIText check below still runs.
			UnityEngine.Object.Destroy(gameObject);
		}
		if (!guiText)
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale; at 0.02 s per frame and timeScale 1, each
		// frame adds 50 and the shown average is 50.00.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (!(timeleft > 0f))
		{
			guiText.text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}

	public virtual void Main()
	{
	}
}
