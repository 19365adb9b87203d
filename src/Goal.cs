/*
 * Serializable goal look: a margin plus three colors and three circle sizes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Goal
{
	public float margin = 0;
	public Color color1;
	public Color color2;
	public Color color3;
	public float sizeCircle1;
	public float sizeCircle2;
	public float sizeCircle3;
}
