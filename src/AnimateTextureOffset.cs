/*
 * Scrolls one material's texture offset by uvAnimationRate per second, once each frame after
 * Update.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimateTextureOffset : MonoBehaviour
{
	public int materialIndex;
	public Vector2 uvAnimationRate;
	public string textureName;
	public Vector2 uvOffset;

	public AnimateTextureOffset()
	{
		uvAnimationRate = new Vector2(1f, 0);
		textureName = "_MainTex";
		uvOffset = Vector2.zero;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
		// The offset keeps growing while the renderer is hidden, so it jumps ahead when shown
		// again; at rate (1, 0) it reaches (0.5, 0) after half a second.
		uvOffset += uvAnimationRate * Time.deltaTime;
		if (renderer.enabled)
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
	}
}
