// Stand-in for Unity's image assets: UnityEngine.Texture, Texture2D (blank pixels kept in memory,
// GetPixel), RenderTexture (GetTemporary/ReleaseTemporary, active), Sprite
// (Sprite.Create with rect/pivot/pixelsPerUnit), Font, and their enums. Nothing is drawn.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Shadowmap, RGB565, ARGB4444, ARGB1555, Default, ARGB2101010, DefaultHDR, ARGB64, ARGBFloat, RGFloat, RGHalf, RFloat, RHalf, R8 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        protected int m_w, m_h;
        public virtual int width { get => m_w; set => m_w = value; }
        public virtual int height { get => m_h; set => m_h = value; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] px;
        public TextureFormat format { get; }
        Texture2D() { px = new Color[0]; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored and no mip levels are kept, unlike Unity, which builds a mip chain
        /// when the argument is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { m_w = width; m_h = height; format = textureFormat; px = new Color[width * height]; }
        public Color GetPixel(int x, int y) => px[Mathf.Clamp(y, 0, m_h - 1) * m_w + Mathf.Clamp(x, 0, m_w - 1)];
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public static RenderTexture active { get; set; }
        public int depth;
        public RenderTextureFormat format;
        internal Color[] px;
        RenderTexture() { px = new Color[0]; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_w = width; m_h = height; this.depth = depth; this.format = format; px = new Color[width * height]; }
        internal Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < m_w && y < m_h ? px[y * m_w + x] : Color.clear;
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            var i = pool.FindIndex(r => r.width == width && r.height == height && r.depth == depthBuffer && r.format == format);
            if (i >= 0) { var r = pool[i]; pool.RemoveAt(i); return r; }
            return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>Pivot in pixels from the rect's bottom-left, as Unity reports it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Vector4 border { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            if (rect.xMax > texture.width || rect.yMax > texture.height || rect.x < 0 || rect.y < 0) throw new ArgumentException($"Could not create sprite ({rect.x}, {rect.y}, {rect.width}, {rect.height}) from a {texture.width}x{texture.height} texture.");
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, name = texture.name };
        }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Material material { get; set; }
    }
}
