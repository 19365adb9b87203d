/*
 * Shows the tournament winner's screen and restarts the tournament on a joystick action press.
 * Awake finds Settings, Director and Helpers on Base, takes the winner from the Director and
 * registers with the JoystickButtonBroadcaster. Start removes Menu-tagged objects, builds 16
 * joystick button codes, and shows the winner's name over the winner's color. After three seconds
 * it accepts presses and enables three more text lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WinnerNotice : MonoBehaviour
{
	public GUIText guitext = null;
	public PlayerTemplate winner = null;
	public KeyCode[] actionButtons = null;
	public Director director = null;
	public Settings settings = null;
	public Helpers helpers = null;
	public bool acceptPresses = false;
	
	public void Awake()
	{
		GameObject baseObj = (GameObject)UnityEngine.GameObject.Find("Base");
		settings = (Settings)baseObj.GetComponent(typeof(Settings));
		director = (Director)baseObj.GetComponent(typeof(Director));
		helpers = (Helpers)baseObj.GetComponent(typeof(Helpers));
		guitext = (GUIText)gameObject.GetComponent(typeof(GUIText));
		winner = director.tournamentWinner;
		((JoystickButtonBroadcaster)UnityEngine.GameObject.Find("Base").GetComponent(typeof(JoystickButtonBroadcaster))).AddListener(gameObject);
	}
	
	public virtual void JoystickActionButtonReleased(int ind)
	{
		if (acceptPresses)
		{
			// Presses during Start's three-second wait are ignored.
			director.StartTournament();
		}
	}
	
	public IEnumerator Start()
	{
		foreach (GameObject o in UnityEngine.GameObject.FindGameObjectsWithTag("Menu"))
		{
			UnityEngine.Object.Destroy(o.gameObject);
		}
		actionButtons = new KeyCode[16];
		int j = 0;
		while (j < 4)
		{
			int i = 1;
			while (i < 5)
			{
				try
				{
					// The slot i - 1 + j * 4 maps joysticks 1 to 4 and buttons 0 to 3 onto slots 0
					// to 15; joystick 2, button 3 lands in slot 7.
					actionButtons[i - 1 + j * 4] = (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + (j + 1) + "Button" + (i - 1));
				}
				catch (Exception)
				{
					// A failed parse leaves that slot at its default and the loop goes on.
					Debug.Log("Problem assigning " + "Joystick" + (j + 1) + "Button" + (i - 1) + ". Could be because the joystick isn't plugged in");
				}
				i++;
			}
			j++;
		}
		guitext.text = winner.name + " has defeated them all!";
		UnityEngine.Camera.main.backgroundColor = winner.color;
		// Start is a coroutine, so this wait does not block other updates.
		yield return new WaitForSeconds(3);
		acceptPresses = true;
		UnityEngine.GameObject.Find("text3").guiText.enabled = true;
		UnityEngine.GameObject.Find("text4").guiText.enabled = true;
		UnityEngine.GameObject.Find("text5").guiText.enabled = true;
	}
	
	public void Main()
	{
	}
}
