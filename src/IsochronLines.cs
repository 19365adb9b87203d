/*
 * Records player positions at fixed intervals and later turns each snapshot into a smooth vertical
 * curve that fades in. StartDroppingMarkers sorts the tagged players by height and repeatedly
 * invokes DropMarkers. Each call adds one holder of per-player markers under allMarkersHolder, in
 * that sorted order. DrawLines reads those holders back and brackets each one with anchors above
 * and below. DrawIsocron turns each result into a Bézier-joined line that starts transparent, and
 * FadeInLines then raises its alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IsochronLines : MonoBehaviour
{
	/// <summary>
	/// Seconds between marker drops.
	/// </summary>
	float interval;
	int counter;
	private GameObject allMarkersHolder ;
	public  GameObject isochronousLinesObjects;
	public Vector3 topAnchor ;
	public Vector3 bottomAnchor ;
	public  int segmentsPerCurve;
	/// <summary>
	/// Each marker is placed this far along z from its player.
	/// </summary>
	float depthDifference;
	public List<GameObject> playerList;
	public  List<VectorLine> drawnLines;
	/// <summary>
	/// Fraction of the vertical gap between neighbouring points that sets the distance of each
	/// Bézier control point.
	/// </summary>
	float controlPointDistanceFactor;
	
	public IsochronLines()
	{
		interval = 1f;
		segmentsPerCurve = 40;
		depthDifference = 2;
		controlPointDistanceFactor = 0.33f;
	}
	
	public virtual void Awake (){
		
	}
	
	public virtual void Start (){
		drawnLines = new List<VectorLine>();
	}
	
	public virtual void StartDroppingMarkers (){
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		playerList = new List<GameObject>();
		for (int counter=0; counter<players.Length; counter++) {
			GameObject p = players[counter];
			playerList.Add (p);
		}
				
		// Sorting by ascending y fixes the player order used for every marker set, so each drawn
		// curve runs monotonically from bottom to top.
		playerList.Sort (new Comparison<GameObject>(compareGOsVerticalDistanceToTopAnchor));
		foreach(GameObject pl in playerList)
		{
			Debug.Log("pl name:"+pl.name);
		}
		
		allMarkersHolder = new GameObject("allMarkersHolder");
		InvokeRepeating("DropMarkers", 	0, interval);
	}
	
	public virtual void StopDroppingMarkers (){
		CancelInvoke("DropMarkers");
	}
	
	/// <summary>
	/// Names each holder with the running counter, which only increases.
	/// </summary>
	public virtual void DropMarkers (){
		
		GameObject markerHolder = new GameObject("markerHolder_"+counter);
		int playerCounter = 0;
		foreach(GameObject player in playerList)
		{
			GameObject marker = new GameObject("marker_"+playerCounter);
			marker.transform.parent = markerHolder.transform;
			marker.transform.position = player.transform.position+new Vector3(0,0,depthDifference);
			playerCounter++;
		}
		markerHolder.transform.parent = allMarkersHolder.transform;
		counter++;
	}
	
	/// <summary>
	/// Must follow StartDroppingMarkers and at least one drop, because it reads allMarkersHolder.
	/// </summary>
	public virtual void DrawLines (){
	
		isochronousLinesObjects = new GameObject("isochronousLinesObject");
		foreach(Transform markerSlot in allMarkersHolder.transform){
		float tempSum = 0;
		int counter = 0;
		List<Vector3> points = null;
		
		points = new List<Vector3>();
			
		foreach(Transform marker in markerSlot){
			tempSum = tempSum + marker.transform.position.x;
			counter++;
			points.Add(marker.transform.position);
		}
		
		// Both anchors sit at the snapshot's mean x and the first marker's z, at y -100 and y 100.
		// With players at x 2, 4 and 6, the anchors sit at x 4.
		float averageX = tempSum/counter;
		topAnchor = new Vector3(averageX, -100, points[0].z);
		bottomAnchor = new Vector3(averageX, 100, points[0].z);
		points.Insert(0, topAnchor);
		points.Add(bottomAnchor);
		Vector3[] list = null;
		// Sized for the slot's markers plus the two anchors, which matches the points list.
		list = new Vector3[markerSlot.childCount + 2];
		int j = 0;
		foreach (Vector3 v in points) {
			list[j] = v;
			j++;
		}
		DrawIsocron(list);
		}
		FadeInLines();
	}
	
	public virtual int compareGOsVerticalDistanceToTopAnchor (GameObject aa, GameObject bb)
	{
		Vector3 a = aa.transform.position;
		return a.y.CompareTo(bb.transform.position.y);
	}
	
	public virtual int compareVerticalDistanceToTopAnchor (Vector3 a, Vector3 b)
	{
		float ad = Mathf.Abs(topAnchor.y - a.y);
		float bd = Mathf.Abs(topAnchor.y - b.y);
		return ad.CompareTo(bd);
	}
	
	public virtual void DrawIsocron (Vector3[] list){
		Debug.Log("list length:" + list.Length);
		int j = 0;
		// Room for one curve of segmentsPerCurve+1 points between each two neighbours in the list.
		Vector3[] linePoints = new Vector3[(segmentsPerCurve + 1) * (list.Length - 1)];
		
		VectorLine tempVecLine = new VectorLine("myLine", linePoints, Color.white, null, 1, LineType.Continuous, Joins.Fill);
		tempVecLine.material.shader = Shader.Find("Transparent/Diffuse");
		tempVecLine.vectorObject.transform.parent = isochronousLinesObjects.transform;
		
		// Each gap gets a cubic curve whose control points lie vertically inside the span. Going
		// from y -100 to -20 gives h 80 and dist 26.4, so the controls are at y -73.6 and y -46.4.
		// With 5 points and 40 segments, the line holds 41*4 = 164 points, and curve j starts at
		// index 41*j.
		for (; j < list.Length - 1; j++) {
			float h = Mathf.Abs(list[j].y - list[j + 1].y);
			float dist = h * controlPointDistanceFactor;
			Vector3 startControl = new Vector3(list[j].x, list[j].y + dist, list[j].z);
			Vector3 endControl = new Vector3(list[j + 1].x, list[j + 1].y - dist, list[j + 1].z);
			tempVecLine.MakeCurve(list[j], startControl, list[j + 1], endControl, segmentsPerCurve, (segmentsPerCurve + 1)*j);
		}
	
		tempVecLine.Draw3DAuto();
		// The alpha is zeroed after drawing so the line starts invisible for FadeInLine.
		tempVecLine.material.color = new Color(1,1,1,0);
		drawnLines.Add(tempVecLine);
	}
	
	/// <summary>
	/// Passes the index and the line together in an ArrayList, because a coroutine started by name
	/// receives only one argument.
	/// </summary>
	public virtual void FadeInLines (){
		int counter = 0;
		foreach(VectorLine line in drawnLines){
			ArrayList param = new ArrayList();
			param.Add(counter);
			param.Add(line);
			StartCoroutine("FadeInLine", param);
			counter ++;
		}
	}
	
	/// <summary>
	/// Each line waits 0.03 s per index before fading, which staggers them. The alpha then rises
	/// 0.2 per second until it reaches 0.2, taking about one second from zero.
	/// </summary>
	public virtual IEnumerator FadeInLine (ArrayList args){
		int index = (int) args[0];
		VectorLine vectorLine= (VectorLine) args[1];
		
		yield return new WaitForSeconds (index * .03f);
		while (vectorLine.material.color.a< 0.2f) {
			Color newColor_ = vectorLine.material.color;
			newColor_.a = vectorLine.material.color.a + 0.2f * Time.deltaTime ;
			vectorLine.material.color = newColor_;
			yield return null;
		}
	}
}
