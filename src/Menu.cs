/*
 * Serializable bundle of menu presentation settings: a GUI skin, margins, colors, text style
 * prefabs, textures and a font. It has no behavior of its own and is filled in through the
 * inspector.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Menu
{
	public GUISkin gameSkin = null;
	public float outerMargin;
	public float innerMargin;
	public float scoreBitsMargin;
	public float rightInfoMargin;
	public Color inactiveColor;
	public Color powerUpDescriptionColor;
	public Color backgroundColor;
	public GameObject menuTextCenteredStyle1 = null;
	public GameObject menuTextLeftStyle1 = null;
	public Texture2D basicTexture = null;
	public Texture2D negativePointTexture = null;
	public Texture2D pointTexture = null;
	public Font fontMedium = null;
}
