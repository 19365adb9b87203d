/*
 * On each terrain change, a slow surface multiplies the player's pending resistance and shows the
 * base class's circle, and any other surface removes the circle.
 */
using System;
using UnityEngine;

[Serializable]
public class power_up_tar_shoes : AlwaysOnSpeedMod
{
	private float resistanceIncreaseFactor;

	public power_up_tar_shoes()
	{
		resistanceIncreaseFactor = 0.539f;
	}

	public override void Awake()
	{
		base.Awake();
	}

	public virtual void TerrainChange(SurfaceType type)
	{
		Debug.Log("TerrainChange:" + typeof(SurfaceType));
		if (type == SurfaceType.slow)
		{
			// Applied again on every slow-surface change; starting from 1.0 it becomes 0.539.
			playerController.pendingResistance = playerController.pendingResistance * resistanceIncreaseFactor;
			AddCircle();
		}
		else
		{
			if (circleScript != null)
				RemoveCircle();
		}
	}
}
