// Stand-in for Unity's UnityEngine.Rect, Bounds, BoundsInt and RectOffset: plain rectangle/box arithmetic.
using System;
namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float m_x, m_y, m_w, m_h;
        public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }
        public float x { get => m_x; set => m_x = value; }
        public float y { get => m_y; set => m_y = value; }
        public float width { get => m_w; set => m_w = value; }
        public float height { get => m_h; set => m_h = value; }
        public Vector2 position { get => new Vector2(m_x, m_y); set { m_x = value.x; m_y = value.y; } }
        public Vector2 size { get => new Vector2(m_w, m_h); set { m_w = value.x; m_h = value.y; } }
        public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
        /// <summary>
        /// With a negative width or height these getters take the smaller and larger edge. Unity's
        /// xMin and yMin return x and y, and its xMax and yMax return x + width and y + height. So
        /// a Rect at x 10 with width -4 gives xMin 6 here but 10 in Unity, and Contains differs to
        /// match.
        /// </summary>
        public float xMin { get => MathF.Min(m_x, m_x + m_w); set { var xm = xMax; m_x = value; m_w = xm - m_x; } }
        public float yMin { get => MathF.Min(m_y, m_y + m_h); set { var ym = yMax; m_y = value; m_h = ym - m_y; } }
        public float xMax { get => MathF.Max(m_x, m_x + m_w); set => m_w = value - m_x; }
        public float yMax { get => MathF.Max(m_y, m_y + m_h); set => m_h = value - m_y; }
        public void Set(float x, float y, float w, float h) { m_x = x; m_y = y; m_w = w; m_h = h; }
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public bool Contains(Vector3 p) => Contains((Vector2)p);
        public static bool operator ==(Rect a, Rect b) => a.Equals(b);
        public static bool operator !=(Rect a, Rect b) => !a.Equals(b);
        public bool Equals(Rect o) => m_x == o.m_x && m_y == o.m_y && m_w == o.m_w && m_h == o.m_h;
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_w, m_h);
        public override string ToString() => $"(x:{m_x:F2}, y:{m_y:F2}, width:{m_w:F2}, height:{m_h:F2})";
    }


    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 m_center, m_extents;
        public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }
        public Vector3 center { get => m_center; set => m_center = value; }
        public Vector3 size { get => m_extents * 2; set => m_extents = value * 0.5f; }
        public Vector3 extents { get => m_extents; set => m_extents = value; }
        public Vector3 min { get => m_center - m_extents; set => SetMinMax(value, max); }
        public Vector3 max { get => m_center + m_extents; set => SetMinMax(min, value); }
        public void SetMinMax(Vector3 mn, Vector3 mx) { m_extents = (mx - mn) * 0.5f; m_center = mn + m_extents; }
        public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
        public static bool operator ==(Bounds a, Bounds b) => a.m_center == b.m_center && a.m_extents == b.m_extents;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds o) => m_center.Equals(o.m_center) && m_extents.Equals(o.m_extents);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(m_center, m_extents);
        public override string ToString() => $"Center: {m_center}, Extents: {m_extents}";
    }

    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position, size;
        /// <summary>
        /// x has no setter in this stub; Unity's BoundsInt.x can also be set, which writes
        /// position.x.
        /// </summary>
        public int x => position.x;
        public override string ToString() => $"Position: {position}, Size: {size}";
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
