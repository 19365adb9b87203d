/*
 * Serializable template for a surface kind: its type, color, amount and size ranges, resistance
 * and grip.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Surface
{
	public SurfaceType name;
	public Color color;
	public int amountMin = 0;
	public int amountMax = 0;
	public float sizeMin = 0;
	public float sizeMax = 0;
	public float resistance;
	public float grip;
}
