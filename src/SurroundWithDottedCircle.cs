using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SurroundWithDottedCircle : MonoBehaviour
{
	public VectorLine circleVectorLine = (VectorLine)null;
	public Vector3[] circlePointsArray = (Vector3[])null;
	public int segments = (int)20;
	public float radius = (float)5;
	public float circleThickness = (float)2;
	public float circleTexturescale = (float)4.6f;
	public float offsetX = (float)-1.32f;
	public float offsetY = (float)-0.53f;
	public Color col = (Color)UnityEngine.Color.cyan;
	public bool dotted = (bool)true;
	public float baseRotateSpeed = (float)-8;
	public float rotateSpeed = (float)(float)0;
	public float currentRotation = (float)(float)0;
	public float rotateSpeedModifier = (float)1;
	
	public void Awake()
	{
		// One extra point closes the ellipse, so 20 segments need 21 points.
		circlePointsArray = new Vector3[segments + (int)1];
	}
	
	/// <summary>
	/// Must run after Awake so the point array exists. Update draws nothing until this has run.
	/// </summary>
	public void Init()
	{
		circleVectorLine = new VectorLine("myLine", circlePointsArray, col, (Material)null, circleThickness, LineType.Continuous, Joins.Weld);
		if (dotted)
		{
			circleVectorLine.material = (Material)UnityEngine.Resources.Load("materials/greydashed", typeof(Material));
		}
	}
	
	public void Update()
	{
		// Rotation advances per frame, not per second, so it depends on frame rate.
		rotateSpeed = baseRotateSpeed * rotateSpeedModifier;
		currentRotation += rotateSpeed;
		if ((object)circleVectorLine != null)
		{
			circleVectorLine.MakeEllipse(gameObject.transform.position, gameObject.transform.up, radius, radius, segments, currentRotation);
			circleVectorLine.SetTextureScale(circleTexturescale);
			circleVectorLine.Draw3DAuto();
		}
	}
	
	/// <summary>
	/// Requires Init to have run first; it destroys the line's Vectrosity object.
	/// </summary>
	public void CleanUp()
	{
		UnityEngine.Object.Destroy(circleVectorLine.vectorObject);
	}
	
	public void Main()
	{
	}
}
