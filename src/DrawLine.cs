/*
 * Draws a straight 3D line between the public from and to points and scrolls its texture along it.
 * Init must run first: it builds the shared pointsArray and the VectorLine, and every other method
 * except RemoveLine, and CleanUp's line destruction, relies on that line. Each frame, Update
 * copies the endpoints into the array, sets the texture scale, advances the scroll offset through
 * UpdateOffset and redraws.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DrawLine : MonoBehaviour
{
	public  float thickness;
	public  float textureScale;
	public  float baseScrollSpeed;
	public  float scrollSpeedModifier;
	public  bool dotted;

	public  Color color;
	public  string shader;
	public  Vector3 from;
	public  Vector3 to;
	public  VectorLine vectorLine;
	public  Vector3[] pointsArray;
	public  float scrollSpeed;
	public  float offset;
	
	public DrawLine ()
	{
		thickness = 3;
		textureScale = 4.6f;
		scrollSpeedModifier = 1f;
		color = Color.cyan;
		shader = "Unlit/Transparent";
	}
	
	/// <summary>
	/// Creates the two-point array the line keeps referencing. The dashed material replaces the
	/// default one, but the configured shader and color are then applied to whichever material is
	/// in use.
	/// </summary>
	public virtual void  Init (){
		pointsArray = new Vector3[2];
		vectorLine = new VectorLine("myLine", pointsArray, color, null, thickness, LineType.Continuous, Joins.Weld);
		
		if (dotted){
			Material mat = (Material)Resources.Load("materials/greydashed", typeof(Material));
			vectorLine.material = mat;
		}
		
		vectorLine.material.shader = Shader.Find(shader);
		vectorLine.material.color = color;
	}
	
	public virtual void  ChangeShader (String shaderString){
		vectorLine.material.shader = Shader.Find(shaderString);
	}
	
	public virtual void  ChangeThickness (float thickness){
		float[] weights = new float[]{thickness};
		vectorLine.SetWidths(weights);
	}
	
	public virtual void  ChangeColor (Color color){
		if (vectorLine != null)
			vectorLine.material.color = color;
	}
	
	public virtual void  ChangeMaterial (Material mat){
		if (vectorLine != null)
			vectorLine.material = mat;
	}
	
	/// <summary>
	/// Does nothing until Init has created vectorLine.
	/// </summary>
	public virtual void  Update (){
		if (vectorLine != null){
			// points must be updated every frame becuase it is passed by reference
			pointsArray[0] = from;
			pointsArray[1] = to;
			
			// calculate scroll speed
			scrollSpeed = baseScrollSpeed * scrollSpeedModifier;
			// update texture scale to be equal in screen respective to width of the line
			vectorLine.SetTextureScale(textureScale);
			// update scoll speed
			UpdateOffset();
			
			// draw the line
			vectorLine.Draw3DAuto();
		}
	}
	
	/// <summary>
	/// Destroys the drawn line object and this component, but not the GameObject it sits on.
	/// </summary>
	public virtual void  CleanUp (){
		if (vectorLine != null)
			UnityEngine.Object.Destroy(vectorLine.vectorObject);
		UnityEngine.Object.Destroy(this);
	}
	
	/// <summary>
	/// Collapses both endpoints to the origin, so the next Update draws a zero-length line instead
	/// of destroying it.
	/// </summary>
	public virtual void  RemoveLine (){
		from = Vector3.zero;
		to = Vector3.zero;
	}
	
	/// <summary>
	/// The offset grows with total elapsed time. It is negated on x, so a positive speed moves the
	/// texture toward negative u.
	/// </summary>
	public virtual void  UpdateOffset (){
		offset = Time.time * scrollSpeed;
		vectorLine.vectorObject.renderer.material.SetTextureOffset("_MainTex", new Vector2 (offset * -1, 0));
	}
}
