// Stand-in for the line-drawing library (VectorLine, LineType, Joins). Lines keep their points and
// material; the Make calls write real points; the Draw calls draw nothing.
using System;
using UnityEngine;

public enum LineType { Continuous, Discrete }

public enum Joins { Fill, Weld, None }

public class VectorLine
{
    public Vector3[] points3;
    public Vector2[] points2;
    public GameObject vectorObject;
    public int minDrawIndex;
    public int maxDrawIndex;
    public float[] widths;
    public float textureScale;

    // The line keeps the array it is given, so writing into that array moves the line.
    public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins)
        : this(name, material, color, width)
    {
        points3 = points;
    }

    public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType)
        : this(name, points, color, material, width, lineType, Joins.None)
    {
    }

    public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
        : this(name, material, Color.white, width)
    {
        points2 = points;
    }

    VectorLine(string name, Material material, Color color, float width)
    {
        vectorObject = new GameObject(name);
        vectorObject.AddComponent<MeshRenderer>();
        this.material = material ?? new Material(Shader.Find("Unlit/Transparent")) { color = color };
        widths = new[] { width };
    }

    public Material material
    {
        get { return vectorObject.renderer.material; }
        set { vectorObject.renderer.material = value; }
    }

    public static VectorLine SetLine(Color color, params Vector2[] points)
    {
        return new VectorLine("Line", points, new Material(Shader.Find("Unlit/Transparent")) { color = color }, 1, LineType.Continuous, Joins.None);
    }

    public void SetWidths(float[] lineWidths)
    {
        widths = lineWidths;
    }

    public void SetTextureScale(float scale)
    {
        textureScale = scale;
    }

    // Cubic Bezier points from anchor1 to anchor2, segments + 1 of them, written from index on.
    public void MakeCurve(Vector3 anchor1, Vector3 control1, Vector3 anchor2, Vector3 control2, int segments, int index)
    {
        for (int i = 0; i <= segments; i++)
        {
            float t = (float)i / segments, u = 1 - t;
            points3[index + i] = anchor1 * (u * u * u) + control1 * (3 * u * u * t) + control2 * (3 * u * t * t) + anchor2 * (t * t * t);
        }
    }

    // segments + 1 points of the ellipse around origin, in the plane at right angles to upVector.
    public void MakeEllipse(Vector3 origin, Vector3 upVector, float xRadius, float yRadius, int segments, float pointRotation)
    {
        Vector3 normal = upVector.normalized;
        Vector3 axisX = Vector3.Cross(normal, Math.Abs(normal.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
        Vector3 axisY = Vector3.Cross(normal, axisX);
        for (int i = 0; i <= segments; i++)
        {
            float angle = (pointRotation + 360f * i / segments) * Mathf.Deg2Rad;
            points3[i] = origin + axisX * (Mathf.Cos(angle) * xRadius) + axisY * (Mathf.Sin(angle) * yRadius);
        }
    }

    public void Draw()
    {
    }

    public void Draw3D()
    {
    }

    public void Draw3DAuto()
    {
    }
}
