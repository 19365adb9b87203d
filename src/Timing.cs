using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Durations grouped under Settings.timing. Every field defaults to 0 until set in the inspector.
/// </summary>
[System.Serializable]
public class Timing
{
	public float preRacePause = (float)(float)0;
	public float waitToEndRace = (float)(float)0;
	public float waitForLastPlayer = (float)(float)0;
	public float tournamentScoreSheetDuration = (float)(float)0;
	public float waitAfterLastPowerUp = (float)(float)0;
	public float durationScoreOverview = (float)(float)0;
	public float durationReflection = (float)(float)0;
	public float durationVisionFlash = (float)(float)0;
	public float durationVision = (float)(float)0;
}
