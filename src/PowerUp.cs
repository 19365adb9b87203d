/*
 * Describes one power-up, loads its description text from Resources by folder name, and adds its
 * behaviour script to a player object, which then stores the power-up on its PlayerController.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PowerUp
{
	public string name;
	public string folderName;
	public Texture2D texture = null;
	public string scriptToAttachToPlayer;
	public float versionNumber = 0;
	public bool live = true;
	[HideInInspector]
	public TextAsset descriptionTextAsset = null;
	
	public PowerUp()
	{
		live = true;
	}
	
	public virtual string GetDescription()
	{
		// The path is power_ups/, then folderName, then /description; when no text asset is found
		// there, an empty string is returned.
		descriptionTextAsset = (TextAsset)Resources.Load("power_ups/" + folderName + "/description", typeof(TextAsset));
		return descriptionTextAsset != null ? descriptionTextAsset.text : string.Empty;
	}
	
	public virtual void AttachToPlayer(GameObject p)
	{
		// The script is added by its type name string; p must already carry a PlayerController, or
		// the lookup gives null and setting powerUp throws.
		p.AddComponent(scriptToAttachToPlayer);
		((PlayerController)p.GetComponent(typeof(PlayerController))).powerUp = this;
	}
}
