using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Settings : MonoBehaviour
{
	public int numberOfPlayers;
	public float worldWidth;
	public float worldHeight = (float)(float)0;
	/// <summary>
	/// Computed in Start rather than set in the inspector.
	/// </summary>
	[HideInInspector]
	public Bounds worldBounds;
	public float playerStartWidth = (float)(float)0;
	public float playerStartSpread = (float)(float)0;
	public AudioClip finishClip = (AudioClip)null;
	public AudioClip powerUpActivateClip = (AudioClip)null;
	public AudioClip countDownTickClip = (AudioClip)null;
	public AudioClip countDownEndClip = (AudioClip)null;
	public AudioClip countDownPoemClip = (AudioClip)null;
	public GameObject labelPrefab = (GameObject)null;
	public bool displaySpeedometers = (bool)false;
	public bool autoPilotCompetitors = (bool)false;
	public bool displayStats = (bool)false;
	public bool displayPowerUps = (bool)false;
	public bool autoAssignPowerUps = (bool)false;
	public bool showFps = (bool)false;
	public Color[] cameraBackgroundColors;
	public bool powerUpDebug = (bool)false;
	public int[] powerUpDebugArray;
	public Rules rules;
	public Score[] scores;
	public GameColor[] gameColors;
	private Surface surface;
	public Surface[] surfaces;
	public PlayerTemplate[] playerTemplates;
	public Goal goal;
	public Menu menu;
	public Timing timing;
	public PowerUp[] powerUps;
	
	public void Start()
	{
		// Centred on the origin, with a fixed depth of 1000 (z from -500 to 500). For example,
		// width 40 and height 30 give x from -20 to 20 and y from -15 to 15.
		worldBounds = new Bounds(new Vector3((float)0, (float)0, (float)0), new Vector3(worldWidth, worldHeight, (float)1000));
	}
	
	public void Main()
	{
	}
}
