// Stand-in for Unity's rendering objects: UnityEngine.Material (named properties kept in dictionaries), Shader (Find by
// name, global properties), Mesh (vertices/uv/triangles with bounds), MeshFilter, Renderer, MeshRenderer,
// LineRenderer, TextMesh and Graphics.Blit (copies pixels between textures). Nothing is drawn.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        /// <summary>Every name finds a shader (the game's shaders are engine data); the same name, the same object.</summary>
        public static Shader Find(string name) { if (name == null) return null; if (!byName.TryGetValue(name, out var s)) byName[name] = s = new Shader { name = name }; return s; }
        public static void SetGlobalFloat(string n, float v) => globals[n] = v;
        public static void SetGlobalColor(string n, Color v) => globals[n] = v;
        public static void SetGlobalMatrix(string n, Matrix4x4 v) => globals[n] = v;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader { get; set; }
        public int renderQueue = 2000;
        Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; keywords.UnionWith(source.keywords); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        /// <summary>
        /// Unlike Unity, which asks the material's shader, this answers true for "_Color" and
        /// "_MainTex" on any material, and otherwise only for names already set on the material.
        /// </summary>
        public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
        public void SetFloat(string n, float v) => props[n] = v;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => Get(n, n == "_Color" ? Color.white : default);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST.offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_v = new Vector3[0];
        /// <summary>
        /// This getter and the ones below it, up to triangles, return the stored array itself.
        /// Unity returns a copy, so here a change to an array that was read stays in the mesh; only
        /// vertices is copied.
        /// </summary>
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int subMeshCount { get; set; } = 1;
        /// <summary>Copies of the arrays, as Unity returns; assigning vertices recomputes the bounds.</summary>
        public Vector3[] vertices { get => (Vector3[])m_v.Clone(); set { m_v = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        public void RecalculateBounds()
        {
            if (m_v.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_v[0], Vector3.zero); foreach (var p in m_v) b.Encapsulate(p); bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[m_v.Length]; var t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3) { var f = Vector3.Cross(m_v[t[i + 1]] - m_v[t[i]], m_v[t[i + 2]] - m_v[t[i]]); n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f; }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized; normals = n;
        }
        public void Clear() => Clear(true);
        /// <summary>
        /// keepVertexLayout is ignored, and both overloads empty every array and reset the bounds.
        /// In Unity the flag decides whether the vertex attribute layout is kept.
        /// </summary>
        public void Clear(bool keepVertexLayout) { m_v = new Vector3[0]; uv = uv2 = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0]; tangents = new Vector4[0]; bounds = default; }
        internal Mesh Copy() => new Mesh { m_v = (Vector3[])m_v.Clone(), uv = uv, uv2 = uv2, normals = normals, tangents = tangents, colors = colors, colors32 = colors32, triangles = triangles, bounds = bounds, subMeshCount = subMeshCount, name = name + " Instance" };
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_shared, m_inst;
        public Mesh sharedMesh { get => m_shared; set { m_shared = value; m_inst = null; } }
        /// <summary>Like Unity: the first read makes this filter's own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get { if (m_inst == null || m_inst != m_shared) { m_inst = m_shared != null ? m_shared.Copy() : new Mesh(); m_shared = m_inst; } return m_inst; }
            set { m_shared = value; m_inst = value; }
        }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_shared = new Material[0];
        bool[] m_own = new bool[0];
        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public Material sharedMaterial { get => m_shared.Length > 0 ? m_shared[0] : null; set { if (m_shared.Length == 0) { m_shared = new Material[1]; m_own = new bool[1]; } m_shared[0] = value; m_own[0] = false; } }
        /// <summary>Like Unity: reading makes this renderer's own copy of the shared material (once).</summary>
        public Material material
        {
            get { if (m_shared.Length == 0) sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" }; if (!m_own[0] && m_shared[0] != null) { m_shared[0] = new Material(m_shared[0]) { name = m_shared[0].name + " (Instance)" }; m_own[0] = true; } return m_shared[0]; }
            set { sharedMaterial = value; if (m_own.Length > 0) m_own[0] = true; }
        }
        protected virtual Bounds LocalBounds() { var f = GetComponent<MeshFilter>(); return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : default; }
        /// <summary>World-space box around the local bounds (mesh or sprite) through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds(); var t = transform; Vector3 mn = lb.min, mx = lb.max;
                var b = new Bounds(t.TransformPoint(mn), Vector3.zero);
                for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z)));
                return b;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer
    {
        Vector3[] pts = new Vector3[2];
        public int positionCount { get => pts.Length; set => Array.Resize(ref pts, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) { if (index < 0 || index >= pts.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; } pts[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < pts.Length ? pts[index] : Vector3.zero;
    }
    public sealed class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }
    public static class Graphics
    {
        /// <summary>Copies (scaled, nearest) the source pixels into dest (null = the screen: nothing kept).</summary>
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, (Material)null);
        /// <summary>
        /// No shader runs and pass is ignored: each sampled pixel is only multiplied by the
        /// material's color, which is white when unset. Unity draws the source through the
        /// material's shader pass instead. A null dest falls back to RenderTexture.active, and with
        /// neither set nothing is written.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            var target = dest ?? RenderTexture.active; if (target == null || source == null) return;
            Func<int, int, Color> get = source is Texture2D t2 ? t2.GetPixel : source is RenderTexture rt ? rt.GetPixel : (x, y) => Color.clear;
            var tint = mat != null && mat.HasProperty("_Color") ? mat.color : Color.white;
            var px = new Color[target.width * target.height];
            for (int y = 0; y < target.height; y++) for (int x = 0; x < target.width; x++)
                px[y * target.width + x] = get(source.width == 0 ? 0 : x * source.width / target.width, source.height == 0 ? 0 : y * source.height / target.height) * tint;
            target.px = px;
        }
    }
}
