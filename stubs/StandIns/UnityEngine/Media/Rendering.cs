// Stand-in for Unity's rendering objects: UnityEngine.Material (named properties kept in dictionaries), Shader (Find by
// name, global properties), Mesh (vertices/uv/triangles with bounds), MeshFilter, Renderer, SpriteRenderer, MeshRenderer,
// LineRenderer, TrailRenderer, TextMesh and Graphics.Blit (copies pixels between textures). Nothing is drawn.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        static readonly List<string> ids = new List<string>();
        public int maximumLOD = 600;
        public bool isSupported => true;
        /// <summary>Every name finds a shader (the game's shaders are engine data); the same name, the same object.</summary>
        public static Shader Find(string name) { if (name == null) return null; if (!byName.TryGetValue(name, out var s)) byName[name] = s = new Shader { name = name }; return s; }
        public static int PropertyToID(string name) { var i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i; }
        internal static string IdName(int id) => id >= 0 && id < ids.Count ? ids[id] : id.ToString();
        public static void SetGlobalFloat(string n, float v) => globals[n] = v;
        public static void SetGlobalFloat(int id, float v) => globals[IdName(id)] = v;
        public static void SetGlobalInt(string n, int v) => globals[n] = (float)v;
        public static void SetGlobalColor(string n, Color v) => globals[n] = v;
        public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
        public static void SetGlobalMatrix(string n, Matrix4x4 v) => globals[n] = v;
        public static void SetGlobalTexture(string n, Texture v) => globals[n] = v;
        public static float GetGlobalFloat(string n) => globals.TryGetValue(n, out var v) && v is float f ? f : 0;
        public static int GetGlobalInt(string n) => (int)GetGlobalFloat(n);
        public static Color GetGlobalColor(string n) => globals.TryGetValue(n, out var v) && v is Color c ? c : default;
        public static Vector4 GetGlobalVector(string n) => globals.TryGetValue(n, out var v) && v is Vector4 c ? c : default;
        public static Matrix4x4 GetGlobalMatrix(string n) => globals.TryGetValue(n, out var v) && v is Matrix4x4 m ? m : Matrix4x4.identity;
        public static Texture GetGlobalTexture(string n) => globals.TryGetValue(n, out var v) ? v as Texture : null;
        public static void EnableKeyword(string k) { }
        public static void DisableKeyword(string k) { }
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
        public Material(string contents) : this(Shader.Find(contents)) { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public string[] shaderKeywords { get { var a = new string[keywords.Count]; keywords.CopyTo(a); return a; } set { keywords.Clear(); if (value != null) keywords.UnionWith(value); } }
        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
        public bool HasProperty(int id) => HasProperty(Shader.IdName(id));
        public void SetFloat(string n, float v) => props[n] = v;
        public void SetFloat(int id, float v) => SetFloat(Shader.IdName(id), v);
        public float GetFloat(string n) => Get(n, 0f);
        public float GetFloat(int id) => GetFloat(Shader.IdName(id));
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color v) => props[n] = v;
        public void SetColor(int id, Color v) => SetColor(Shader.IdName(id), v);
        public Color GetColor(string n) => Get(n, n == "_Color" ? Color.white : default);
        public Color GetColor(int id) => GetColor(Shader.IdName(id));
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, default(Vector4));
        public void SetMatrix(string n, Matrix4x4 v) => props[n] = v;
        public Matrix4x4 GetMatrix(string n) => Get(n, Matrix4x4.identity);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public void SetTexture(int id, Texture v) => SetTexture(Shader.IdName(id), v);
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public Texture GetTexture(int id) => GetTexture(Shader.IdName(id));
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST.offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST.scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST.scale", Vector2.one);
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
        public void Lerp(Material a, Material b, float t) { foreach (var kv in a.props) if (kv.Value is float fa && b.props.TryGetValue(kv.Key, out var vb) && vb is float fb) props[kv.Key] = Mathf.Lerp(fa, fb, t); else if (kv.Value is Color ca && b.props.TryGetValue(kv.Key, out var cb) && cb is Color cc) props[kv.Key] = Color.Lerp(ca, cc, t); }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_v = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int subMeshCount { get; set; } = 1;
        public bool isReadable => true;
        /// <summary>Copies of the arrays, as Unity returns; assigning vertices recomputes the bounds.</summary>
        public Vector3[] vertices { get => (Vector3[])m_v.Clone(); set { m_v = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        public int vertexCount => m_v.Length;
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
        public void RecalculateTangents() { }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }
        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout) { m_v = new Vector3[0]; uv = uv2 = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0]; tangents = new Vector4[0]; bounds = default; }
        public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
        public void GetVertices(List<Vector3> v) { v.Clear(); v.AddRange(m_v); }
        public void SetUVs(int channel, List<Vector2> u) { if (channel == 0) uv = u.ToArray(); else uv2 = u.ToArray(); }
        public void SetTriangles(int[] t, int submesh) => triangles = t;
        public void SetTriangles(List<int> t, int submesh) => triangles = t.ToArray();
        public int[] GetTriangles(int submesh) => triangles;
        public void SetColors(List<Color> c) => colors = c.ToArray();
        public void SetNormals(List<Vector3> n) => normals = n.ToArray();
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

    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_shared = new Material[0];
        bool[] m_own = new bool[0];
        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isVisible => m_enabled && gameObject.activeInHierarchy;
        public int sortingOrder, sortingLayerID, rendererPriority;
        public string sortingLayerName = "Default";
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode;
        public uint renderingLayerMask = 1;
        public int lightmapIndex = -1;
        public Material sharedMaterial { get => m_shared.Length > 0 ? m_shared[0] : null; set { if (m_shared.Length == 0) { m_shared = new Material[1]; m_own = new bool[1]; } m_shared[0] = value; m_own[0] = false; } }
        public Material[] sharedMaterials { get => (Material[])m_shared.Clone(); set { m_shared = (Material[])value.Clone(); m_own = new bool[value.Length]; } }
        /// <summary>Like Unity: reading makes this renderer's own copy of the shared material (once).</summary>
        public Material material
        {
            get { if (m_shared.Length == 0) sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" }; if (!m_own[0] && m_shared[0] != null) { m_shared[0] = new Material(m_shared[0]) { name = m_shared[0].name + " (Instance)" }; m_own[0] = true; } return m_shared[0]; }
            set { sharedMaterial = value; if (m_own.Length > 0) m_own[0] = true; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_shared.Length; i++) if (!m_own[i] && m_shared[i] != null) { m_shared[i] = new Material(m_shared[i]) { name = m_shared[i].name + " (Instance)" }; m_own[i] = true; } return (Material[])m_shared.Clone(); }
            set { sharedMaterials = value; for (int i = 0; i < m_own.Length; i++) m_own[i] = true; }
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
        public Bounds localBounds => LocalBounds();
        public void GetPropertyBlock(MaterialPropertyBlock p) { }
        public void SetPropertyBlock(MaterialPropertyBlock p) { }
    }
    public sealed class MaterialPropertyBlock { public void SetFloat(string n, float v) { } public void SetColor(string n, Color v) { } public void SetTexture(string n, Texture v) { } public void Clear() { } }
    public class MeshRenderer : Renderer { public Mesh additionalVertexStreams; }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
        public SpriteMaskInteraction maskInteraction;
        protected override Bounds LocalBounds() => sprite != null ? sprite.bounds : default;
    }
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
    public enum LineAlignment { View, TransformZ }
    public sealed class LineRenderer : Renderer
    {
        Vector3[] pts = new Vector3[2];
        public int positionCount { get => pts.Length; set => Array.Resize(ref pts, Math.Max(0, value)); }
        [Obsolete] public int numPositions { get => positionCount; set => positionCount = value; }
        public bool useWorldSpace = true, loop;
        public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public int numCornerVertices, numCapVertices;
        public LineTextureMode textureMode;
        public LineAlignment alignment;
        public AnimationCurve widthCurve = new AnimationCurve(new Keyframe(0, 1));
        public Gradient colorGradient = new Gradient();
        public void SetPosition(int index, Vector3 position) { if (index < 0 || index >= pts.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; } pts[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < pts.Length ? pts[index] : Vector3.zero;
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < pts.Length; i++) pts[i] = positions[i]; }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, pts.Length); Array.Copy(pts, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => positionCount = count;
    }
    public sealed class TrailRenderer : Renderer
    {
        public float time = 5, startWidth = 1, endWidth = 1, widthMultiplier = 1, minVertexDistance = 0.1f;
        public bool emitting = true, autodestruct;
        public Color startColor = Color.white, endColor = Color.white;
        public Gradient colorGradient = new Gradient();
        public int positionCount => 0;
        public void Clear() { }
    }
    public enum TextAlignment { Left, Center, Right }
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public float offsetZ, characterSize = 1, lineSpacing = 1, tabSize = 4;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public bool richText = true;
        public Color color = Color.white;
    }
    public static class Graphics
    {
        /// <summary>Copies (scaled, nearest) the source pixels into dest (null = the screen: nothing kept).</summary>
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, (Material)null);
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
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) => Blit(source, dest);
        public static void Blit(Texture source, Material mat) => Blit(source, null, mat);
        public static void CopyTexture(Texture src, Texture dst) { if (src is Texture2D a && dst is Texture2D b && a.width == b.width && a.height == b.height) b.SetPixels(a.GetPixels()); }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
    }
}
