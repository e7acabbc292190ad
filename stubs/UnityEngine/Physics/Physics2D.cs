// Stand-in for UnityEngine's 2D physics queries and layers: Collider2D, PolygonCollider2D (paths
// in the collider's local space, even-odd fill), Physics2D.RaycastAll (a zero direction is a
// point test), RaycastHit2D, RaycastHit (data only) and LayerMask. Layer names beyond Unity's
// built-in ones come from the project settings, which are not here: an unknown name gets the next
// free user layer (8..31) on first use, so NameToLayer and LayerToName agree.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual bool ContainsLocal(Vector2 p) { return false; }

        // Local 2D point of a world point, ignoring depth as 2D physics does.
        internal Vector2 ToLocal(Vector2 world)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
            return new Vector2(l.x, l.y);
        }

        internal Vector2 ToWorld(Vector2 local)
        {
            return transform.TransformPoint(local);
        }

        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }

        public bool OverlapPoint(Vector2 point) { return Live && ContainsLocal(ToLocal(point)); }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

        public void SetPath(int index, Vector2[] points)
        {
            // A fresh list, in case a clone of this collider shares the old one.
            m_Paths = new List<Vector2[]>(m_Paths);
            m_Paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
        }

        internal override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            foreach (Vector2[] path in m_Paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        // Distance along the ray to the first boundary crossing, or -1 when there is none.
        internal float RayDistance(Vector2 origin, Vector2 dir)
        {
            float best = -1f;
            foreach (Vector2[] path in m_Paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = ToWorld(path[j]), e = ToWorld(path[i]) - a;
                    float den = dir.x * e.y - dir.y * e.x;
                    if (Mathf.Abs(den) < 1E-12f) continue;
                    Vector2 d = a - origin;
                    float t = (d.x * e.y - d.y * e.x) / den;
                    float s = (d.x * dir.y - d.y * dir.x) / den;
                    if (t >= 0f && s >= 0f && s <= 1f && (best < 0f || t < best)) best = t;
                }
            }
            return best;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    // 3D hit data: nothing here performs 3D raycasts; other stand-ins fill it.
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get; internal set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float t = -1f;
                if (c.ContainsLocal(c.ToLocal(origin)))
                {
                    t = 0f;
                }
                else if (dir != Vector2.zero && c is PolygonCollider2D)
                {
                    t = ((PolygonCollider2D)c).RayDistance(origin, dir);
                }
                if (t >= 0f && t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = t });
                }
            }
            // Nearest first; equal distances keep FindObjectsOfType's order.
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(hits, h => h.distance));
        }
    }

    public struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            Init();
            Player.Resetting += Init;
        }

        private static void Init()
        {
            System.Array.Clear(s_Names, 0, 32);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int i = System.Array.IndexOf(s_Names, layerName);
            if (i >= 0)
            {
                return i;
            }
            for (i = 8; i < 32; i++)
            {
                if (s_Names[i] == null)
                {
                    s_Names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }
    }
}
