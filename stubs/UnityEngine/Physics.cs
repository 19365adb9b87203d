// Stand-in for the game engine's physics: colliders, rigidbodies and raycasts. Rays are tested
// exactly in each collider's local space; trigger pairs are found by Engine.Frame.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The collider's shape in its own space: from min to max on each axis.
        internal abstract Vector3 LocalMin { get; }
        internal abstract Vector3 LocalMax { get; }

        public Bounds bounds
        {
            get { return WorldBox(transform, LocalMin, LocalMax); }
        }

        internal static Bounds WorldBox(Transform t, Vector3 min, Vector3 max)
        {
            Bounds box = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                box.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            return box;
        }

        // Holds the point, on its surface included, within rounding.
        internal const float Tolerance = 1e-4f;

        internal abstract bool Contains(Vector3 p);

        // The smallest s >= 0 at which o + s * d enters the shape, or infinity.
        internal abstract float Enter(Vector3 o, Vector3 d);
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Unlike Unity's BoxCollider, this stub has no center offset, so the box always sits
        /// centred on the object's own origin.
        /// </summary>
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalMin { get { return size * -0.5f; } }
        internal override Vector3 LocalMax { get { return size * 0.5f; } }

        internal override bool Contains(Vector3 p)
        {
            return Math.Abs(p.x) <= size.x / 2 + Tolerance && Math.Abs(p.y) <= size.y / 2 + Tolerance && Math.Abs(p.z) <= size.z / 2 + Tolerance;
        }

        internal override float Enter(Vector3 o, Vector3 d)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0)
                {
                    if (Math.Abs(origin[i]) > half[i])
                        return float.PositiveInfinity;
                    continue;
                }
                float s1 = (-half[i] - origin[i]) / dir[i], s2 = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(s1, s2));
                far = Math.Min(far, Math.Max(s1, s2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    // Tested as a cylinder of its radius and height along its local y axis.
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalMin { get { return new Vector3(-radius, -height / 2, -radius); } }
        internal override Vector3 LocalMax { get { return new Vector3(radius, height / 2, radius); } }

        internal override bool Contains(Vector3 p)
        {
            return Math.Sqrt(p.x * p.x + p.z * p.z) <= radius + Tolerance && Math.Abs(p.y) <= height / 2 + Tolerance;
        }

        internal override float Enter(Vector3 o, Vector3 d)
        {
            float best = float.PositiveInfinity;
            if (d.y != 0)
            {
                foreach (float capY in new[] { -height / 2, height / 2 })
                {
                    float s = (capY - o.y) / d.y;
                    Vector3 p = o + d * s;
                    if (s >= 0 && p.x * p.x + p.z * p.z <= radius * radius)
                        best = Math.Min(best, s);
                }
            }
            float a = d.x * d.x + d.z * d.z, b = 2 * (o.x * d.x + o.z * d.z), c = o.x * o.x + o.z * o.z - radius * radius;
            float disc = b * b - 4 * a * c;
            if (a > 0 && disc >= 0)
            {
                float s = (-b - (float)Math.Sqrt(disc)) / (2 * a);
                if (s >= 0 && Math.Abs(o.y + d.y * s) <= height / 2)
                    best = Math.Min(best, s);
            }
            return best;
        }
    }

    public static class Physics
    {
        // The nearest collider that the ray enters; a collider that holds the origin is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Unity's three-argument Raycast skips objects on the Ignore Raycast layer through its
            // default layer mask; this stub has no layers and tests every enabled collider that is
            // not destroyed.
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject go in Engine.scene)
            {
                foreach (Component c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled || col.destroyed)
                        continue;
                    Vector3 o = col.transform.InverseTransformPoint(origin);
                    Vector3 d = col.transform.InverseTransformPoint(origin + direction) - o;
                    if (col.Contains(o))
                        continue;
                    float s = col.Enter(o, d);
                    if (s < best)
                    {
                        best = s;
                        hitInfo.collider = col;
                        hitInfo.point = origin + direction * s;
                        hitInfo.distance = s * direction.magnitude;
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }
}
