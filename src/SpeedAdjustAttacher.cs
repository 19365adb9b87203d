using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SpeedAdjustAttacher : MonoBehaviour
{
	public float maxAdjust;
	public float decayTime = (float)(float)0;
	private float startTime = (float)(float)0;
	private float endTime = (float)(float)0;
	public float speedAdjustVal = (float)(float)0;
	
	public void Start()
	{
		startTime = (float)Time.time;
		endTime = (float)Time.time + decayTime;
	}
	
	public void Update()
	{
		if (!(((float)Time.time) < endTime))
		{
			// Removes only this component, not its GameObject.
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			float elapsedTime = Time.time - startTime;
			float blendFactor = elapsedTime / decayTime;
			// Eases from maxAdjust toward 1. For example, maxAdjust 0.5 with decayTime 2 gives
			// 0.75 after 1 second.
			speedAdjustVal = Mathf.Lerp(maxAdjust, (float)1, blendFactor);
		}
	}
	
	public void Main()
	{
	}
}
