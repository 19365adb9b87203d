/*
 * Serializable group of timing values for race pauses, score screens, the last power-up and vision
 * effects.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Timing
{
	public float preRacePause = 0;
	public float waitToEndRace = 0;
	public float waitForLastPlayer = 0;
	public float tournamentScoreSheetDuration = 0;
	public float waitAfterLastPowerUp = 0;
	public float durationScoreOverview = 0;
	public float durationReflection = 0;
	public float durationVisionFlash = 0;
	public float durationVision = 0;
}
