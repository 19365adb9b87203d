/*
 * Draws a player's trail as Vectrosity lines in the player's color, at a fixed depth past the
 * Goal. Awake and Start read the color from the parent's PlayerController and set the width from
 * the parent's Cylinder child on screen. StartDrawing runs DrawingLoop, which stores a point every
 * updateInterval seconds into a fixed array and draws the newest segments. CreateTrailGap makes
 * the loop start a fresh line on its next pass, StopDrawing ends the loop, and a full array
 * continues into a new line that begins at the last point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class VectrosityTrail : MonoBehaviour
{
	public Material lineMaterial = null;
	public int maxPoints = 1000;
	public float updateInterval = 0.030f;
	public bool createGap = false;
	public float proportionOfPlayerWidth = 0.4f;
	private VectorLine trailLine = null;
	private int trailIndex = 0;
	private Vector3[] trailPoints = null;
	private float trailDepth = 0;
	public bool keepGoing = false;
	public Color color;
	public float widthInPixels = 0;
	
	public void Awake()
	{
		color = ((PlayerController)gameObject.transform.parent.GetComponent(typeof(PlayerController))).playerTemplate.color;
		// Trail points sit 4 units past the Goal's z.
		trailDepth = UnityEngine.GameObject.FindGameObjectWithTag("Goal").transform.position.z + 4;
	}
	
	public void Start()
	{
		// The width is a share of the cylinder's on-screen width, so 50 pixels times 0.4 gives 20.
		widthInPixels = BoundsToScreenRect(gameObject.transform.parent.FindChild("Cylinder").renderer.bounds).width * proportionOfPlayerWidth;
	}
	
	public virtual void StartDrawing()
	{
		StartCoroutine_Auto(DrawingLoop());
	}
	
	public IEnumerator DrawingLoop()
	{
		keepGoing = true;
		StartNewLine();
		while (keepGoing)
		{
			if (createGap)
			{
				StartNewLine();
			}
			// The point is stored before the wait but drawn only after it.
			trailPoints[trailIndex] = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, trailDepth);
			yield return new WaitForSeconds(updateInterval);
			trailLine.maxDrawIndex = trailIndex;
			// Drawing is limited to the newest points, from trailIndex - 3 up to trailIndex.
			trailLine.minDrawIndex = trailIndex - 3;
			// A single point has no segment yet.
			if (trailIndex > 0)
			{
				trailLine.Draw3D();
			}
			// A full array starts a new line at the last stored point, so the trail continues
			// without a break.
			if ((trailIndex += 1) == maxPoints)
			{
				StartNewLine(trailPoints[trailIndex - 1]);
			}
		}
	}
	
	public virtual void StartNewLine(Vector3 startPoint)
	{
		// Slot 0 already holds startPoint, so sampling resumes at slot 1.
		trailIndex = 1;
		trailPoints = new Vector3[maxPoints];
		trailPoints[0] = startPoint;
		trailLine = new VectorLine("TrailVectorLine", trailPoints, color, lineMaterial, widthInPixels, LineType.Continuous);
		trailLine.SetTextureScale(1);
		createGap = false;
	}
	
	public virtual void StartNewLine()
	{
		// The new line starts empty, which leaves it unjoined to the previous line and forms the
		// gap.
		trailIndex = 0;
		trailPoints = new Vector3[maxPoints];
		trailLine = new VectorLine("TrailVectorLine", trailPoints, color, lineMaterial, widthInPixels, LineType.Continuous);
		trailLine.SetTextureScale(1);
		createGap = false;
	}
	
	public virtual void CreateTrailGap()
	{
		createGap = true;
	}
	
	public virtual void StopDrawing()
	{
		keepGoing = false;
	}
	
	public virtual Rect BoundsToScreenRect(Bounds bounds)
	{
		// Takes the top-left and bottom-right corners at z 0 and flips y, because screen y grows
		// upward while Rect y grows downward.
		Vector3 p1 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
		Vector3 p2 = UnityEngine.Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));
		return new Rect(p1.x, ((Screen.height) - p1.y), ((p2.x) - p1.x), ((p1.y) - p2.y));
	}
	
	public virtual void RecordPoint()
	{
		// Unlike DrawingLoop, this stores the raw position rather than trailDepth.
		trailPoints[trailIndex] = gameObject.transform.position;
		trailLine.maxDrawIndex = trailIndex;
		trailLine.minDrawIndex = trailIndex - 3;
		if (trailIndex > 0)
		{
			trailLine.Draw3D();
		}
		// A full array ends drawing here instead of starting a new line.
		if ((trailIndex += 1) == maxPoints)
		{
			keepGoing = false;
		}
	}
	
	public void Main()
	{
	}
}
