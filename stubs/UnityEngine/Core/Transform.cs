// Stand-in for UnityEngine.Transform and RectTransform: parenting, sibling order, local and world
// position/rotation/scale (world = parents' TRS composed), and the RectTransform layout (anchors,
// pivot, sizeDelta, anchoredPosition, offsets, rect computed from the parent's rect as Unity does;
// a root screen-space Canvas covers the screen and sits at its centre, so UI world units are pixels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_pos;
        internal Quaternion m_rot = Quaternion.identity;
        internal Vector3 m_scale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }

        // Finds a descendant by a '/'-separated path of names (inactive children included).
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.m_children.Find(c => c.gameObject.name == part);
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; !(t is null); t = t.m_parent) if (ReferenceEquals(t, p)) return true;
            return false;
        }

        /// <summary>
        /// A root transform always reports 0 here; in Unity a root's index is its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent is null ? 0 : m_parent.m_children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Reordering a root transform does nothing here, whereas Unity moves it among the
            // scene's root objects.
            if (m_parent is null) return;
            var list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent) || m_destroyed) return;
            if (!(p is null) && p.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to one of its children.");
                return;
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            RawSetParent(p);
            if (worldPositionStays)
            {
                rotation = wr;
                localScale = p is null ? ws : Div(ws, p.lossyScale);
                position = wp;
            }
            if (wasActive != gameObject.activeInHierarchy) Player.HierarchyActiveChanged(gameObject, !wasActive);
        }

        // Links without keeping world values and without lifecycle calls.
        internal void RawSetParent(Transform p)
        {
            if (!(m_parent is null)) m_parent.m_children.Remove(this);
            m_parent = p;
            if (!(p is null)) p.m_children.Add(this);
        }

        internal virtual void CopyLocal(Transform src)
        {
            m_pos = src.m_pos;
            m_rot = src.m_rot;
            m_scale = src.m_scale;
        }

        public virtual Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }

        public Vector3 position
        {
            get { return m_parent is null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_rot : m_parent.rotation * m_rot; }
            set { m_rot = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        /// <summary>
        /// Scales are multiplied axis by axis and parent rotation is ignored, so under a rotated
        /// parent with non-uniform scale the result can differ from Unity's lossyScale.
        /// </summary>
        public Vector3 lossyScale { get { return m_parent is null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localRotation * Vector3.Scale(m_scale, p) + localPosition;
            return m_parent is null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_rot) * (v - localPosition), m_scale);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        internal static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f), m_sizeDelta = new Vector2(100f, 100f), m_anchored;

        internal RectTransform() { }

        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Vector2 anchoredPosition { get { return m_anchored; } set { m_anchored = value; } }

        public Vector2 offsetMin
        {
            get { return m_anchored - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                var offset = value - offsetMin;
                m_sizeDelta -= offset;
                m_anchored += Vector2.Scale(offset, Vector2.one - m_pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_anchored + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                var offset = value - offsetMax;
                m_sizeDelta += offset;
                m_anchored += Vector2.Scale(offset, m_pivot);
            }
        }

        // A root Canvas in a screen-space mode: its rect is the screen.
        Canvas ScreenCanvas
        {
            get
            {
                if (m_parent is RectTransform || m_go is null) return null;
                var c = m_go.GetComponent<Canvas>();
                return c != null && c.renderMode != RenderMode.WorldSpace ? c : null;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size;
                var canvas = ScreenCanvas;
                if (canvas != null) size = Player.ScreenSize;
                else
                {
                    var ps = m_parent is RectTransform pr ? pr.rect.size : Vector2.zero;
                    size = Vector2.Scale(ps, m_anchorMax - m_anchorMin) + m_sizeDelta;
                }
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        // The point of the parent's rect the anchors and pivot refer anchoredPosition to.
        Vector2 AnchorReference()
        {
            if (!(m_parent is RectTransform pr)) return Vector2.zero;
            var r = pr.rect;
            var a = new Vector2(m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x,
                                m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y);
            return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
        }

        public override Vector3 localPosition
        {
            get
            {
                if (ScreenCanvas != null) return new Vector3(Player.ScreenSize.x / 2f, Player.ScreenSize.y / 2f, 0f);
                var p = AnchorReference() + m_anchored;
                return new Vector3(p.x, p.y, m_pos.z);
            }
            set
            {
                m_pos.z = value.z;
                if (ScreenCanvas != null) return;
                var a = AnchorReference();
                m_anchored = new Vector2(value.x - a.x, value.y - a.y);
            }
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (!(src is RectTransform r)) return;
            m_anchorMin = r.m_anchorMin;
            m_anchorMax = r.m_anchorMax;
            m_pivot = r.m_pivot;
            m_sizeDelta = r.m_sizeDelta;
            m_anchored = r.m_anchored;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
