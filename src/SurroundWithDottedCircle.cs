/*
 * Draws a rotating circle, dashed by default, around its object with a Vectrosity VectorLine.
 * Awake sizes the point buffer from segments. Init must then be called to create the line, Update
 * redraws it at the object's position every frame, and CleanUp destroys the line's object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SurroundWithDottedCircle : MonoBehaviour
{
	public VectorLine circleVectorLine = null;
	public Vector3[] circlePointsArray = null;
	public int segments = 20;
	public float radius = 5;
	public float circleThickness = 2;
	public float circleTexturescale = 4.6f;
	public float offsetX = -1.32f;
	public float offsetY = -0.53f;
	public Color col = UnityEngine.Color.cyan;
	public bool dotted = true;
	public float baseRotateSpeed = -8;
	public float rotateSpeed = 0;
	public float currentRotation = 0;
	public float rotateSpeedModifier = 1;
	
	public void Awake()
	{
		// The buffer is sized once here, so changing segments after Awake does not resize it.
		circlePointsArray = new Vector3[segments + 1];
	}
	
	public void Init()
	{
		circleVectorLine = new VectorLine("myLine", circlePointsArray, col, null, circleThickness, LineType.Continuous, Joins.Weld);
		if (dotted)
		{
			circleVectorLine.material = (Material)UnityEngine.Resources.Load("materials/greydashed", typeof(Material));
		}
	}
	
	public void Update()
	{
		// Rotation grows by a fixed amount per frame, not per second; at -8 with a modifier of 1,
		// it moves -8 each frame.
		rotateSpeed = baseRotateSpeed * rotateSpeedModifier;
		currentRotation += rotateSpeed;
		// Nothing is drawn until Init has created the line.
		if (circleVectorLine != null)
		{
			circleVectorLine.MakeEllipse(gameObject.transform.position, gameObject.transform.up, radius, radius, segments, currentRotation);
			circleVectorLine.SetTextureScale(circleTexturescale);
			circleVectorLine.Draw3DAuto();
		}
	}
	
	public void CleanUp()
	{
		UnityEngine.Object.Destroy(circleVectorLine.vectorObject);
	}
	
	public void Main()
	{
	}
}
