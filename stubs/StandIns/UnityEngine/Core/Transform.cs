// Stand-in for Unity's Transform and RectTransform: local position/rotation (normalized when set)/scale composed through the parents,
// children in sibling order, SetParent (worldPositionStays), Find by path, TransformPoint, Translate, Rotate.
// RectTransform keeps anchors, pivot, anchoredPosition and sizeDelta; its rect and localPosition follow from the
// parent's rect by plain arithmetic (no layout pass).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_lp = Vector3.zero, m_ls = Vector3.one;
        internal Quaternion m_lr = Quaternion.identity;
        public bool hasChanged { get; set; }

        internal virtual Vector3 GetLP() => m_lp;
        internal virtual void SetLP(Vector3 v) => m_lp = v;
        public Vector3 localPosition { get => GetLP(); set { SetLP(value); hasChanged = true; } }
        public Quaternion localRotation { get => m_lr; set { m_lr = Mathf.Abs(Quaternion.Dot(value, value) - 1f) > 1e-4f ? value.normalized : value; hasChanged = true; } }
        public Vector3 localScale { get => m_ls; set { m_ls = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => m_lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_lr : m_parent.rotation * m_lr;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls);
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Matrix4x4 localToWorldMatrix
        {
            get { var m = Matrix4x4.TRS(localPosition, m_lr, m_ls); return m_parent == null ? m : m_parent.localToWorldMatrix * m; }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_lr * Vector3.Scale(m_ls, p) + localPosition;
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(m_lr) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, m_ls.x), Div(q.y, m_ls.y), Div(q.z, m_ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        /// <summary>
        /// relativeTo has no default here and there is no one-argument overload. Unity's
        /// Translate(Vector3), which moves in Space.Self, does not compile against this class.
        /// </summary>
        public void Translate(Vector3 t, Space relativeTo) => position += relativeTo == Space.Self ? TransformDirection(t) : t;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_lr * q; else rotation = q * rotation;
        }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public int childCount => m_children.Count;
        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException in this stub. Unity
        /// throws its own UnityException, "Transform child out of bounds".
        /// </summary>
        public Transform GetChild(int index) => m_children[index];
        /// <summary>
        /// This enumerates a copy of the children taken at the call, so children added or removed
        /// during a foreach are not seen. Unity's enumerator differs, because it reads the live
        /// children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.m_children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself"); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            var scene = gameObject.Root.m_scene;
            if (m_parent != null) m_parent.m_children.Remove(this); else scene?.roots.Remove(gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else { gameObject.m_scene = scene; scene?.roots.Add(gameObject); }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var pl = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, pl.x), Div(ws.y, pl.y), Div(ws.z, pl.z));
            }
            Engine.Refresh(gameObject);
        }

        IList Siblings => m_parent != null ? (IList)m_parent.m_children : (IList)gameObject.m_scene?.roots ?? new List<Transform>();
        object Me => m_parent != null ? (object)this : gameObject;
        public int GetSiblingIndex() => Siblings.IndexOf(Me);
        public void SetSiblingIndex(int index)
        {
            var s = Siblings; s.Remove(Me);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), Me);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // AddComponent<RectTransform> on an object with a plain Transform: the RectTransform takes its place.
        internal void ReplaceWith(Transform nt)
        {
            var go = gameObject;
            nt.m_go = go; nt.m_parent = m_parent; nt.m_children = m_children; nt.m_lr = m_lr; nt.m_ls = m_ls;
            foreach (var c in m_children) c.m_parent = nt;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = nt;
            go.m_components[go.m_components.IndexOf(this)] = nt;
            go.m_transform = nt;
            nt.localPosition = m_lp;
            m_destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 m_ap = Vector2.zero, m_sd = new Vector2(100f, 100f), m_min = new Vector2(.5f, .5f), m_max = new Vector2(.5f, .5f), m_pivot = new Vector2(.5f, .5f);
        float m_z;

        Rect ParentRect => m_parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);
        Vector2 AnchorRef()
        {
            var r = ParentRect;
            return new Vector2(r.x + r.width * (m_min.x + (m_max.x - m_min.x) * m_pivot.x), r.y + r.height * (m_min.y + (m_max.y - m_min.y) * m_pivot.y));
        }
        internal override Vector3 GetLP() { var a = AnchorRef(); return new Vector3(a.x + m_ap.x, a.y + m_ap.y, m_z); }
        internal override void SetLP(Vector3 v) { var a = AnchorRef(); m_ap = new Vector2(v.x - a.x, v.y - a.y); m_z = v.z; }

        public Vector2 anchoredPosition { get => m_ap; set => m_ap = value; }
        public Vector2 sizeDelta { get => m_sd; set => m_sd = value; }
        public Vector2 anchorMin { get => m_min; set => m_min = value; }
        public Vector2 anchorMax { get => m_max; set => m_max = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        public Rect rect
        {
            get
            {
                var p = ParentRect;
                float w = p.width * (m_max.x - m_min.x) + m_sd.x, h = p.height * (m_max.y - m_min.y) + m_sd.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }
    }
}
