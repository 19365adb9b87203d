// Stand-in for the game engine's rendering, camera, screen and GUI types. The renderer is not
// rebuilt: these hold their data and draw nothing. The camera's projections are real, as the
// labels and the trail width read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleCenter }

    public enum TextAlignment { Left, Center }

    public enum ScaleMode { StretchToFill, ScaleToFit }

    public class Shader : Object
    {
        /// <summary>
        /// This stub gives a new shader for any name and never returns null, unlike Unity, which
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// This stub ignores both arguments and keeps no size, unlike Unity, whose Texture2D takes
        /// its width and height from them.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            shader = source.shader;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            scales[propertyName] = scale;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            return scales.TryGetValue(propertyName, out Vector2 scale) ? scale : Vector2.one;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);

        public Material[] materials
        {
            // This stub always gives a single element that is the same object as material, whereas
            // Unity returns an instantiated copy of each of the renderer's materials.
            get { return new[] { material }; }
        }

        // The world box of the object's mesh; a point at the object without one.
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                if (filter == null || filter.mesh == null || filter.mesh.vertices.Length == 0)
                    return new Bounds(transform.position, Vector3.zero);
                Bounds local = new Bounds(filter.mesh.vertices[0], Vector3.zero);
                foreach (Vector3 v in filter.mesh.vertices)
                    local.Encapsulate(v);
                return Collider.WorldBox(transform, local.min, local.max);
            }
        }

        // Each copy of an object gets its own material, as the engine's renderer.material does.
        internal override Component CloneFor(GameObject go)
        {
            Renderer r = (Renderer)base.CloneFor(go);
            r.material = new Material(material);
            return r;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // An orthographic camera whose view is its object's local x and y.
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : (Camera)go.GetComponent(typeof(Camera));
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(p.x / (2 * orthographicSize * aspect) + 0.5f, p.y / (2 * orthographicSize) + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        // Set by the host.
        public static int width = 1280;
        public static int height = 720;
        public static bool showCursor = true;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material((Shader)null);
        public TextAlignment alignment;
        public TextAnchor anchor;

        internal override Component CloneFor(GameObject go)
        {
            GUIText t = (GUIText)base.CloneFor(go);
            t.material = new Material(material);
            return t;
        }
    }

    public class GUISkin : Object
    {
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public Font font;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin;

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
