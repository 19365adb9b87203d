/*
 * Holds scene utilities that read the Settings component on the same GameObject. They remove
 * objects outside the world bounds, build a centred quad mesh, remap a value between ranges, look
 * up named colors and save timestamped screenshots outside the editor. Awake must run before any
 * method that reads settings.
 */
using System;
using UnityEngine;

public class Helpers : MonoBehaviour
{	
	private WorldBuilder worldBuilder;
	private Settings settings;
	
	public virtual void  Awake (){
		worldBuilder = (WorldBuilder) gameObject.GetComponent(typeof(WorldBuilder));
		settings = (Settings) gameObject.GetComponent(typeof(Settings));
	}
	
	public virtual void  DestroyIfOutOfWorldBounds (GameObject g){
		if (! settings.worldBounds.Contains(g.transform.position))
			UnityEngine.Object.Destroy(g);
	}
	
	/// <summary>
	/// Builds a quad centred on the local origin in the XY plane, with UVs spanning 0 to 1. The
	/// optional box collider matches the width and height and is 100 units deep on z.
	/// </summary>
	public virtual GameObject CreateRectangle (String name, float width, float height, bool colliderOn){
		GameObject shape = new GameObject(name);
		shape.AddComponent(typeof(MeshFilter));
		shape.AddComponent(typeof(MeshRenderer));
		
		if (colliderOn) {
			shape.AddComponent(typeof(BoxCollider));
			BoxCollider collider = (BoxCollider) shape.GetComponent(typeof(BoxCollider));
			collider.size = new Vector3 (width, height, 100);
		}
		
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		int[] triangles = new int[6];
		
		vertices[0] =  new Vector3 (0.5f * width, 0.5f * height, 0);
		vertices[1] =  new Vector3 (0.5f * width, -0.5f * height, 0);
		vertices[2] =  new Vector3 (-0.5f * width, 0.5f * height, 0);
		vertices[3] =  new Vector3 (-0.5f * width, -0.5f * height, 0);
		uvs [0] =  new Vector2 (1,1);
		uvs [1] =  new Vector2 (1,0);
		uvs [2] =  new Vector2 (0,1);
		uvs [3] =  new Vector2 (0,0);
		
		// The two triangles 0-1-2 and 2-1-3 share the edge between vertices 1 and 2 to cover the
		// rectangle.
		triangles[0] =  0;
		triangles[1] =  1;
		triangles[2] =  2;
		triangles[3] =  2;
		triangles[4] =  1;   
		triangles[5] =  3;
		
		Mesh mesh = new Mesh();
		((MeshFilter) shape.GetComponent(typeof(MeshFilter))).mesh = mesh;
		
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		return shape;
	}
	
	/// <summary>
	/// Remaps input from the in range to the out range, clamped at both ends. For example, input 5
	/// with in 0..10 and out 100..200 gives p 0.5 and returns 150, and input 15 also returns 200.
	/// </summary>
	public virtual float GetCoefficient (float input, float in1, float in2, float out1, float out2){
		float p = Mathf.InverseLerp(in1, in2, input);
		return Mathf.Lerp(out1, out2, p);
	}
	
	/// <summary>
	/// Returns the color of the first entry whose name matches, or cyan when none does.
	/// </summary>
	public virtual Color GetGameColor (String n){
		Color value_Color = Color.cyan;
		GameColor[] gameColors = settings.gameColors;
		for (int i=0; i<gameColors.Length; i++){
			GameColor col = gameColors[i];
			if (col.name == n){
				value_Color = col.color;
				break;
			}
		}
		return value_Color;
	}
	
	/// <summary>
	/// The file name joins year, two-digit month, day, hour, minute and second with no separators.
	/// </summary>
	public virtual void  Screenshot (){
		if(!Application.isEditor){
			System.IO.Directory.CreateDirectory(Application.dataPath + "/../Screenshots");
			
	   	    String y = DateTime.Now.Year.ToString();
	   	    String M = DateTime.Now.Month.ToString("00");
	    	String d = DateTime.Now.Day.ToString("00");
	    	String H = DateTime.Now.Hour.ToString("00");
	    	String m = DateTime.Now.Minute.ToString();
	    	if (int.Parse(m) < 10) 
	    		m = "0" + m;
	    	String s = DateTime.Now.Second.ToString();
	    	if (int.Parse(s) < 10) 
	    		s = "0" + s;
    		
     		Application.CaptureScreenshot("../Screenshots/ScreenRaceOver" + (y + M + d + H + m + s) + ".png");
		}
	}
}
