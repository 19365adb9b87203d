/*
 * Serializable per-player setup of name, mass, size and color, with mass reset to 1 on
 * construction.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PlayerTemplate
{
	public string name;
	public float mass = 1;
	public float size = 0;
	public Color color;
	
	public PlayerTemplate()
	{
		mass = 1;
	}
}
