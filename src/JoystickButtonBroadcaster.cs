/*
 * Maps action and twin-trigger buttons for joysticks 1 to 4 and broadcasts presses to registered
 * GameObjects through SendMessage. Start must build both key-code tables before Update scans them.
 * Update checks every joystick's codes each frame and sends the zero-based joystick index to each
 * non-null listener. Receivers without the named method are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoystickButtonBroadcaster : MonoBehaviour
{
	
	public List<GameObject> listeners;
	
	/// <summary>
	/// One array of eight KeyCodes per joystick, indexed by joystick number minus one.
	/// </summary>
	public UnityScript.Lang.Array[] keyCodesByJoystick;
	
	/// <summary>
	/// One pair of trigger KeyCodes per joystick, chosen by platform.
	/// </summary>
	public UnityScript.Lang.Array[] twinTriggerKeyCodesByJoystick;
	
	public virtual void  Start (){
		keyCodesByJoystick = new UnityScript.Lang.Array[4];
		for (int joyNumber=1; joyNumber<5; joyNumber++){
			populateButtonCodes(joyNumber);
		}
		
		twinTriggerKeyCodesByJoystick = new UnityScript.Lang.Array[4];
		for (int joyNumber=1; joyNumber<5; joyNumber++){
			populateTwinTriggerCodes(joyNumber);
		}
	}	
	
		
	public virtual void  Update (){
		CheckForActionButtonsPressedReleased();
		CheckForTwinTriggerButtonsPressedReleased();
	}
	
	public virtual void  CheckForActionButtonsPressedReleased (){
	int joystick = 0;
				
		// The joystick index counts the outer loop, so joystick 1 is reported as 0.
		foreach (UnityScript.Lang.Array buttonCodesPerJoystick in keyCodesByJoystick){
			foreach (KeyCode kCode in buttonCodesPerJoystick){
				if (Input.GetKeyDown(kCode)){			
					//send message to all the objects that are registered to be informed
					foreach (GameObject go in listeners.ToArray()){
						if (go != null){
							go.SendMessage("JoystickActionButtonPressed", joystick, SendMessageOptions.DontRequireReceiver);		
						}
					}
				}
				if (Input.GetKeyUp(kCode)){			
					//send message to all the objects that are registered to be informed
					foreach (GameObject go in listeners){
						if (go != null){
							go.SendMessage("JoystickActionButtonReleased", joystick, SendMessageOptions.DontRequireReceiver);		
						}
					}
				}
			}
			joystick ++;
		}
	}
	
	public virtual void  CheckForTwinTriggerButtonsPressedReleased (){
		int joystick = 0;
		
		foreach (UnityScript.Lang.Array twinButtonCodesPerJoystick in twinTriggerKeyCodesByJoystick){
			KeyCode kCode1 = (KeyCode) twinButtonCodesPerJoystick[0];
			KeyCode kCode2 = (KeyCode) twinButtonCodesPerJoystick[1];
			
			// Both keys must go down in the same frame. A press of one trigger followed by the
			// other a frame later sends nothing.
			if (Input.GetKeyDown(kCode1) && Input.GetKeyDown(kCode2)){			
				//send message to all the objects that are registered to be informed
				Debug.Log("About to send twin trigger message" );
				foreach (GameObject go in listeners){
					if (go != null){
						go.SendMessage("JoystickTwoTriggersPressed", joystick, SendMessageOptions.DontRequireReceiver);		
					}
				}
				
			}
			joystick ++;
		}
	}
	
	/// <summary>
	/// Slots 0 to 3 hold buttons 0 to 3, and slots 4 to 7 hold buttons 16 to 19. For joystick 2
	/// that is Joystick2Button0 to Joystick2Button3, then Joystick2Button16 to Joystick2Button19.
	/// </summary>
	public virtual void  populateButtonCodes (int joyNumber){
		UnityScript.Lang.Array joyButtonCodes = new UnityScript.Lang.Array(8);
		
		for (int i=1; i<5; i++){
			 joyButtonCodes[i-1] = System.Enum.Parse(typeof(KeyCode),"Joystick"+joyNumber+"Button"+(i-1));
		}
		
		for (int i=1; i<5; i++){
			 joyButtonCodes[(i+4)-1] = System.Enum.Parse(typeof(KeyCode),"Joystick"+joyNumber+"Button"+(15+i));
		}
		
		keyCodesByJoystick[joyNumber-1] = joyButtonCodes;
	}
	
	public virtual void  populateTwinTriggerCodes (int joyNumber){
		KeyCode[] twinButtonCodes= null;
		twinButtonCodes = new KeyCode[2];
		
		// On platforms that are neither OS X nor Windows, both entries stay at the default KeyCode
		// value.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer){
			twinButtonCodes[0] = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick"+joyNumber+"Button10");
			twinButtonCodes[1]= (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick"+joyNumber+"Button9");
		}
		
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			twinButtonCodes[0]= (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick"+joyNumber+"Button6");
			twinButtonCodes[1]= (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick"+joyNumber+"Button7");
		}
		
		twinTriggerKeyCodesByJoystick[joyNumber-1] = twinButtonCodes;
	}
	
		
	/// <summary>
	/// Skips a GameObject that is already registered, so a listener gets each message once per
	/// event.
	/// </summary>
	public virtual void  AddListener (GameObject go){
		bool isPresent =  false;
		
		foreach (GameObject listener in listeners){
			if (listener == go)
				isPresent = true;
		}
		
		if (!isPresent)
			listeners.Add(go);
	}
}
