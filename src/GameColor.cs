/*
 * Serializable pairing of a name with a Color, set in the inspector.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GameColor
{
	public string name;
	public Color color;
}
