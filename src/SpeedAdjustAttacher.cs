/*
 * Gives a speed multiplier that eases from maxAdjust back to 1 over decayTime seconds from Start,
 * then removes the component.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SpeedAdjustAttacher : MonoBehaviour
{
	public float maxAdjust;
	public float decayTime = 0;
	private float startTime = 0;
	private float endTime = 0;
	public float speedAdjustVal = 0;
	
	public void Start()
	{
		startTime = Time.time;
		endTime = Time.time + decayTime;
	}
	
	public void Update()
	{
		if (!(Time.time < endTime))
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			float elapsedTime = Time.time - startTime;
			float blendFactor = elapsedTime / decayTime;
			// With maxAdjust 0.5 and decayTime 2, after one second the blend is 0.5 and the value
			// is 0.75.
			speedAdjustVal = Mathf.Lerp(maxAdjust, 1, blendFactor);
		}
	}
	
	public void Main()
	{
	}
}
