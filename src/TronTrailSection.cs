/*
 * Serializable trail sample: a point, its up direction and a time.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TronTrailSection
{
	public Vector3 point;
	public Vector3 upDir;
	public float time = 0;
}
