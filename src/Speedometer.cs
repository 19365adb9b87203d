/*
 * Shows a player's current speed as grey GUIText that follows the player on screen, and destroys
 * its own object once the player object is gone.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Speedometer : MonoBehaviour
{
	public GameObject player = null;
	public PlayerController playerController = null;
	
	public void Start()
	{
		// Caches the controller once, so player must be assigned before Start.
		playerController = (PlayerController)player.GetComponent(typeof(PlayerController));
		gameObject.guiText.material.color = new Color(0.60f, 0.60f, 0.60f, 1);
	}
	
	public void Update()
	{
		if (player == null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			// Viewport coordinates run from 0 to 1, the same space a GUIText position uses, so x
			// and y are copied over directly and the label's z is kept.
			Vector3 playerScreenPoint = Camera.main.WorldToViewportPoint(player.transform.position);
			Vector3 position = gameObject.transform.position;
			position.x = playerScreenPoint.x;
			gameObject.transform.position = position;
			position = gameObject.transform.position;
			position.y = playerScreenPoint.y;
			gameObject.transform.position = position;
			// Speed is the length of the x/y velocity with one decimal; a velocity of (3, 4) shows
			// 5.0.
			gameObject.guiText.text = new Vector2(playerController.velocity.x, playerController.velocity.y).magnitude.ToString("F1");
		}
	}
	
	public void Main()
	{
	}
}
