using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PlayerTemplate
{
	public string name;
	public float mass = (float)(float)1;
	public float size = (float)(float)0;
	public Color color;
	
	public PlayerTemplate()
	{
		// Sets the same default mass of 1 that the field initialiser gives.
		mass = (float)1;
	}
}
