/*
 * Lazily created process-wide wrapper that posts named Fabric audio events from the scene's
 * "eventplayer" object, with an optional volume level.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AudioEventSingleton
{
	[NonSerialized]
	private static AudioEventSingleton Instance;
	public GameObject eventplayer;
	public Fabric.InitialiseParameters parameters;

	private AudioEventSingleton()
	{
		parameters = new Fabric.InitialiseParameters();
	}

	public static AudioEventSingleton GetInstance()
	{
		if (Instance == null)
			Instance = new AudioEventSingleton();
		// Looked up again on every call rather than cached, so each caller gets whatever object is
		// in the scene at that moment.
		Instance.eventplayer = GameObject.Find("eventplayer");
		return Instance;
	}

	public virtual void TriggerEvent(string eventName)
	{
		TriggerEvent(eventName, 1f);
	}

	public virtual void TriggerEvent(string eventName, float level)
	{
		// One shared parameters object is reused, so each post carries the volume most recently
		// set.
		parameters._volume.Value = level;
		Fabric.EventManager.Instance.PostEvent(eventName, eventplayer, parameters);
	}

	public virtual void StopEvent(string eventName)
	{
		// The stop is posted by name only, not tied to the event player object.
		Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.Stop);
	}
}
