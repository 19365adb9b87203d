/*
 * Component holding the game's inspector-set configuration: world size, start layout, audio clips,
 * debug and display switches, and arrays of scores, colors, surfaces, player templates and
 * power-ups. It also holds the nested Rules, Goal, Menu and Timing groups. Only worldBounds is
 * computed, in Start, so it keeps its default value until Start has run.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Settings : MonoBehaviour
{
	public int numberOfPlayers;
	public float worldWidth;
	public float worldHeight = 0;
	[HideInInspector]
	public Bounds worldBounds;
	public float playerStartWidth = 0;
	public float playerStartSpread = 0;
	public AudioClip finishClip = null;
	public AudioClip powerUpActivateClip = null;
	public AudioClip countDownTickClip = null;
	public AudioClip countDownEndClip = null;
	public AudioClip countDownPoemClip = null;
	public GameObject labelPrefab = null;
	public bool displaySpeedometers = false;
	public bool autoPilotCompetitors = false;
	public bool displayStats = false;
	public bool displayPowerUps = false;
	public bool autoAssignPowerUps = false;
	public bool showFps = false;
	public Color[] cameraBackgroundColors;
	public bool powerUpDebug = false;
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
		// The bounds are centered on the origin with a fixed depth of 1000, so a 20 by 10 world
		// spans x from -10 to 10 and y from -5 to 5.
		worldBounds = new Bounds(new Vector3(0, 0, 0), new Vector3(worldWidth, worldHeight, 1000));
	}
	
	public void Main()
	{
	}
}
