/*
 * Destroys its own game object 0.6 seconds after Start.
 */
using System;
using UnityEngine;

[Serializable]
public class terrainSplatBehaviour : MonoBehaviour
{
	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, 0.6f);
	}

	public virtual void Update()
	{
	}
}
