/*
 * Plays the launch blast animation at start, and destroys its game object when HasFinished is
 * called.
 */
using System;
using UnityEngine;

[Serializable]
public class tarBombLaunchBlast : MonoBehaviour
{
	public virtual void Start()
	{
		base.animation.Play("tarBombLaunchBlast");
	}

	public virtual void HasFinished()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
