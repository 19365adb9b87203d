/*
 * Counteracts texture stretching on a scaled object by setting each material's main texture
 * tiling, once at Start, to the local x/y scale times scaleFactor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UndoTextureScaling : MonoBehaviour
{
	public float scaleFactor = 0;
	public Material[] materials = null;
	
	public void Start()
	{
		UndoScaling();
	}
	
	public virtual void UndoScaling()
	{
		int i = 0;
		Material[] rendererMaterials = renderer.materials;
		foreach (Material material in rendererMaterials)
		{
			Vector2 scale = material.GetTextureScale("_MainTex");
			scale.x = transform.localScale.x;
			scale.y = transform.localScale.y;
			// A local scale of (4, 2) with scaleFactor 0.5 gives a tiling of (2, 1).
			material.SetTextureScale("_MainTex", scale * scaleFactor);
			renderer.materials[i] = material;
			i++;
		}
	}
	
	public void Main()
	{
	}
}
