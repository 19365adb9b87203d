/*
 * Sets the main camera's background color for each loaded level by indexing
 * Settings.cameraBackgroundColors with the level number.
 */
using System;
using UnityEngine;

[Serializable]
public class changeCameraBgColor : MonoBehaviour
{
	private Settings settings;

	public changeCameraBgColor()
	{
	}

	public virtual void Awake()
	{
		// Settings is taken from the object named Base, which must exist when Awake runs.
		GameObject baseObject = GameObject.Find("Base");
		settings = (Settings)baseObject.GetComponent(typeof(Settings));
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		// Level index must be within cameraBackgroundColors, or the lookup throws.
		Camera.main.backgroundColor = settings.cameraBackgroundColors[level];
	}

	public virtual void Main()
	{
	}
}
