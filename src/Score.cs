/*
 * Serializable score record: an integer name, a score value and a ranking name.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Score
{
	public int name = 0;
	public int scoreValue = 0;
	public string rankingName = null;
}
