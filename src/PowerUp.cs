using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PowerUp
{
	public string name;
	public string folderName;
	public Texture2D texture = (Texture2D)null;
	public string scriptToAttachToPlayer;
	public float versionNumber = (float)(float)0;
	public bool live = (bool)true;
	[HideInInspector]
	public TextAsset descriptionTextAsset = (TextAsset)null;
	
	public PowerUp()
	{
		live = (bool)true;
	}
	
	public virtual string GetDescription()
	{
		// Loads again from Resources on every call, from power_ups/<folderName>/description.
		descriptionTextAsset = (TextAsset)Resources.Load("power_ups/" + folderName + "/description", typeof(TextAsset));
		// Gives an empty string when no description asset exists.
		return (string)((UnityEngine.Object)descriptionTextAsset != (UnityEngine.Object)null ? descriptionTextAsset.text : string.Empty);
	}
	
	public virtual void AttachToPlayer(GameObject p)
	{
		// Adds the component named in scriptToAttachToPlayer. The object must also carry a
		// PlayerController, which then records this power-up.
		p.AddComponent(scriptToAttachToPlayer);
		((PlayerController)(PlayerController)p.GetComponent(typeof(PlayerController))).powerUp = (PowerUp)this;
	}
}
