/*
 * Shows one player's score as text, read every frame from the Director on the object named Base.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StatsHud : MonoBehaviour
{
	public Director director = null;
	public int playerIndex = 0;
	
	public void Awake()
	{
		director = (Director)UnityEngine.GameObject.Find("Base").GetComponent(typeof(Director));
	}
	
	public void Update()
	{
		// playerIndex counts from 1, while playerScores is indexed from 0.
		gameObject.guiText.text = "Player " + playerIndex + " / Score = " + director.playerScores[playerIndex - 1];
	}
	
	public void Main()
	{
	}
}
