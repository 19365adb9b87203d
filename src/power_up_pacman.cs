/*
 * Lets a player wrap vertically. Start turns off the controller's y clamp, and when
 * ExceededYBounds reports a crossing, the player reappears on the opposite edge with a trail gap,
 * a sound and an expanding circle in the player's color.
 */
using UnityEngine;

public class power_up_pacman : MonoBehaviour {

	public Settings settings;
	
	private PlayerController playerController;
	
	private AudioClip activateSound;
	
	public void Awake (){
		GameObject topLevel = GameObject.Find("Base");
		settings = (Settings)topLevel.GetComponent(typeof(Settings));
		
		activateSound = (AudioClip)Resources.Load("power_ups/pacman/activateSound", typeof(AudioClip));
		
	}
	
	public void Start (){
		playerController = (PlayerController)gameObject.GetComponent(typeof(PlayerController));
		playerController.clampYToWorldBoundary = false;
	}
	
	public void ExceededYBounds(bool up){
		if(up){
			// Leaving through the top (up) lands at -0.5 × worldHeight, e.g. -50 for a height of
			// 100, and the other way lands at +50.
			float y =  -0.5f*settings.worldHeight;
			var pos = gameObject.transform.position;
			pos.y = y; 
			gameObject.transform.position = pos;
		}else{
			float y = 0.5f*settings.worldHeight;
			var pos = gameObject.transform.position;
			pos.y = y; 
			gameObject.transform.position = pos;	
		}
		
		gameObject.transform.Find("trail").SendMessage("CreateTrailGap", SendMessageOptions.DontRequireReceiver);
		AudioSource.PlayClipAtPoint(activateSound, Camera.main.transform.position, 0.05f);
		GameObject prefab = (GameObject)Resources.Load("prefabs/circle/CircleDrawer", typeof(GameObject));
		GameObject circle = (GameObject)Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
		DrawExpandingCircle circle2 = (DrawExpandingCircle)circle.GetComponent(typeof(DrawExpandingCircle));
		circle2.color = playerController.playerTemplate.color;
		circle2.maxScale = 20;
	}
}
