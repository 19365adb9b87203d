/*
 * Redraws a LineRenderer circle every frame around this object's world position, with radius
 * maxScale times radialScale. HasFinished removes the whole object.
 */
using System;
using UnityEngine;

[Serializable]
public class DrawExpandingCircle : MonoBehaviour
{
	public int degreesPerSegment;
	public float maxScale;
	public float radialScale;
	public float width;
	public Color color;
	private float curAngle;
	private LineRenderer l_Renderer;

	public virtual void Awake()
	{
		l_Renderer = (LineRenderer)GetComponent(typeof(LineRenderer));
	}

	public virtual void CreatePoints()
	{
		float radius = maxScale * radialScale;
		// degreesPerSegment must be nonzero. With 10 this gives 37 points: 36 segments plus a
		// final point that closes the loop.
		l_Renderer.SetVertexCount(360 / degreesPerSegment + 1);
		l_Renderer.materials[0].color = color;
		l_Renderer.SetWidth(width, width);
		float x = 0;
		float y = 0;
		float z = 0;
		// With 10 degrees per segment, curAngle advances by 370 in one pass and ends at 10, the
		// starting angle for the next frame.
		for (int i = 0; i < 360 / degreesPerSegment + 1; i++)
		{
			x = Mathf.Sin(curAngle * Mathf.Deg2Rad);
			y = Mathf.Cos(curAngle * Mathf.Deg2Rad);
			// Points are in world space, so the circle follows the object only because it is
			// rebuilt every frame.
			l_Renderer.SetPosition(i, new Vector3(x, y, z) * radius + gameObject.transform.position);
			// Each rebuild continues from the angle where the last one stopped, kept below 360.
			curAngle = (curAngle + degreesPerSegment) % 360;
		}
	}

	public virtual void Update()
	{
		CreatePoints();
	}

	public virtual void HasFinished()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
