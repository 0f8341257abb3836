// Stand-in for Unity's Camera (+ FlareLayer; Camera.main = enabled camera tagged MainCamera; screen/viewport/world conversions by
// plain orthographic arithmetic from orthographicSize, aspect and position; rotation ignored), Physics2D overlap
// tests (axis-aligned boxes and circles over the enabled 2D colliders of active objects, by layer mask; trigger
// Enter/Stay/Exit messages between overlapping colliders when one is a trigger and one has a Rigidbody2D),
// Collider2D/BoxCollider2D/CircleCollider2D/PolygonCollider2D, Collider/BoxCollider/MeshCollider,
// Rigidbody2D/Rigidbody (MovePosition; no dynamics) and LayerMask (a fixed table of the layer names the game uses).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Camera : Behaviour
    {
        float? m_aspect;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float aspect { get => m_aspect ?? (float)pixelWidth / pixelHeight; set => m_aspect = value; }
        public int pixelWidth => Mathf.RoundToInt(Screen.width * rect.width);
        public int pixelHeight => Mathf.RoundToInt(Screen.height * rect.height);
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray();

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            // The orthographic formula is used whatever the orthographic flag says, while Unity
            // projects a perspective camera through its field of view.
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
        /// <summary>
        /// Does nothing here; in Unity the camera then renders with the given shader.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) { }
    }

    public sealed class FlareLayer : Behaviour { }

    public struct LayerMask
    {
        // The layer table: Unity's built-in layers and the ones the game names (its scene names used as layers).
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "All", "BigMap", "Flowcharts_Newbie", "Wall", "EventTrigger" };
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<Collider2D> Live(int mask) => Object.FindObjectsOfType<Collider2D>()
            .Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger)).Reverse();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(c => c.Hits(point, new Vector2(Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f), 0f)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(c => c.Hits(point, Vector2.zero, radius)).ToArray();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(c => c.Hits(point, Vector2.zero, 0f)).ToArray();

        internal static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
        // Trigger messages, once per fixed step.
        internal static void Simulate()
        {
            var all = Live(AllLayers).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(c => c.attachedRigidbody != null).ToArray())
            {
                a.Shape(out var ca, out var ha, out var ra);
                foreach (var b in all)
                    if (b != a && (a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && b.Hits(ca, ha, ra))
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
            }
            foreach (var p in now) Send(p, s_touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in s_touching) if (!now.Contains(p) && p.Item1 && p.Item2) Send(p, "OnTriggerExit2D");
            s_touching = now;
        }
        static void Send((Collider2D a, Collider2D b) p, string msg)
        {
            p.a.gameObject.SendMessage(msg, p.b, SendMessageOptions.DontRequireReceiver);
            if (p.b) p.b.gameObject.SendMessage(msg, p.a, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 LocalHalf => Vector2.zero;
        internal virtual float LocalRadius => 0f;
        // World shape: a circle when r > 0, else an axis-aligned box of half size h around c.
        internal void Shape(out Vector2 c, out Vector2 h, out float r)
        {
            var w = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            var s = transform.lossyScale;
            c = new Vector2(w.x, w.y);
            h = new Vector2(LocalHalf.x * Mathf.Abs(s.x), LocalHalf.y * Mathf.Abs(s.y));
            r = LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
        // Does this collider overlap a query box (half size qh around q) or, when qr > 0, a query circle?
        internal bool Hits(Vector2 q, Vector2 qh, float qr)
        {
            Shape(out var c, out var h, out var r);
            if (r > 0 && qr > 0) return (q - c).magnitude <= r + qr;
            if (r > 0 || qr > 0)
            {
                Vector2 bc = r > 0 ? q : c, bh = r > 0 ? qh : h, cc = r > 0 ? c : q;
                float rad = Mathf.Max(r, qr);
                var d = new Vector2(Mathf.Clamp(cc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(cc.y, bc.y - bh.y, bc.y + bh.y)) - cc;
                return d.magnitude <= rad;
            }
            return Mathf.Abs(q.x - c.x) <= qh.x + h.x && Mathf.Abs(q.y - c.y) <= qh.y + h.y;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalHalf => new Vector2(size.x / 2f, size.y / 2f);
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float LocalRadius => radius;
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-.5f, -.5f), new Vector2(.5f, -.5f), new Vector2(.5f, .5f), new Vector2(-.5f, .5f) };
        /// <summary>
        /// The polygon counts as the box centred on the offset that reaches its farthest point on
        /// each axis, while Unity tests the polygon's own outline.
        /// </summary>
        internal override Vector2 LocalHalf => new Vector2(points.Max(p => Mathf.Abs(p.x)), points.Max(p => Mathf.Abs(p.y)));
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))); } }
        internal bool Contains(Vector3 w) { var b = bounds; return Mathf.Abs(w.x - b.center.x) <= b.extents.x && Mathf.Abs(w.y - b.center.y) <= b.extents.y; }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// These bounds ignore sharedMesh and are a flat 10 by 10 box scaled by lossyScale, while
        /// Unity computes them from the mesh.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(10f, 0f, 10f)));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get { var p = transform.position; return new Vector2(p.x, p.y); } set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        /// <summary>
        /// The transform moves at once here, while Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }
    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 p) => transform.position = p;
    }
}
