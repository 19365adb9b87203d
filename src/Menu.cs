using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Inspector group of menu styling assets, held by Settings.menu. Every object reference starts
/// null and must be assigned in the inspector.
/// </summary>
[System.Serializable]
public class Menu
{
	public GUISkin gameSkin = (GUISkin)null;
	public float outerMargin;
	public float innerMargin;
	public float scoreBitsMargin;
	public float rightInfoMargin;
	public Color inactiveColor;
	public Color powerUpDescriptionColor;
	public Color backgroundColor;
	public GameObject menuTextCenteredStyle1 = (GameObject)null;
	public GameObject menuTextLeftStyle1 = (GameObject)null;
	public Texture2D basicTexture = (Texture2D)null;
	public Texture2D negativePointTexture = (Texture2D)null;
	public Texture2D pointTexture = (Texture2D)null;
	public Font fontMedium = (Font)null;
}
