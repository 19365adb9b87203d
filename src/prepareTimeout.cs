/*
 * Runs the pre-race ready screen, then starts the race through Director after a short pause. Start
 * registers this object as a listener with the JoystickButtonBroadcaster on Base. It also clears
 * four ready flags and tints each Ready label with its player template color.
 * JoystickActionButtonPressed takes an index into those flags and labels. The first press per
 * index shows "Ready!" and counts it. The fourth counted press, or a new one made while Return
 * goes down, launches Delayed. Delayed waits one second, stops audio events ready1 to ready4, and
 * starts Director.PrepareRace.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class prepareTimeout : MonoBehaviour
{
	public Director director;

	public Settings settings;

	public KeyCode[] actionButtons0;

	public KeyCode[] actionButtons1;

	public KeyCode[] actionButtons2;

	public KeyCode[] actionButtons3;

	public KeyCode[] actionButtonGroups;

	public KeyCode[] triggerButtons;

	public int readyCount;

	public bool[] readyArray;

	public AudioEventSingleton audioEventSingleton;

	public prepareTimeout()
	{
	}

	public virtual void Start()
	{
		director = (Director)GameObject.Find("Base").GetComponent(typeof(Director));
		settings = (Settings)GameObject.Find("Base").GetComponent(typeof(Settings));
		JoystickButtonBroadcaster joystickButtonBroadcaster = (JoystickButtonBroadcaster)GameObject.Find("Base").GetComponent(typeof(JoystickButtonBroadcaster));
		joystickButtonBroadcaster.AddListener(gameObject);
		audioEventSingleton = AudioEventSingleton.GetInstance();
		Camera.main.backgroundColor = settings.cameraBackgroundColors[0];
		// Four flags, so ind must be 0 to 3 or the lookup throws.
		readyArray = (bool[])new UnityScript.Lang.Array(4).ToBuiltin(typeof(bool));
		bool[] readyFlags = readyArray;
		int index = 0;
		int length = readyFlags.Length;
		while (index < length)
		{
			readyFlags[index] = false;
			index++;
		}
		int playerIndex = 0;
		PlayerTemplate[] playerTemplates = settings.playerTemplates;
		int playerCount = playerTemplates.Length;
		// Every player template needs a matching Ready label object, or Find returns null and
		// GetComponent throws.
		while (playerIndex < playerCount)
		{
			((GUIText)GameObject.Find("Ready" + playerIndex).GetComponent(typeof(GUIText))).material.color = playerTemplates[playerIndex].color;
			playerIndex++;
		}
	}

	public virtual void JoystickActionButtonPressed(int ind)
	{
		Debug.Log("id:" + ind);
		// Later presses on an already-ready index are ignored, so readyCount counts distinct
		// indices.
		if (!readyArray[ind])
		{
			GameObject containerObject = GameObject.Find("/container/Ready" + ind);
			Debug.Log("/container/Ready" + ind);
			GUIText guiT = (GUIText)containerObject.GetComponent(typeof(GUIText));
			guiT.text = "Ready!";
			readyCount++;
			readyArray[ind] = true;
			// GetKeyDown is true only in the frame Return goes down, and it is checked only when a
			// new index becomes ready.
			if (readyCount >= 4 || Input.GetKeyDown("return"))
			{
				StartCoroutine_Auto(Delayed());
			}
		}
	}

	public virtual IEnumerator Delayed()
	{
		yield return new WaitForSeconds(1f);
		for (int i = 1; i < 5; i++)
		{
			audioEventSingleton.StopEvent("ready" + i);
		}
		// Starting the coroutine on the director ties its lifetime to the director rather than to
		// this object.
		director.StartCoroutine_Auto(director.PrepareRace());
	}

	public virtual void Main()
	{
	}
}
