// Stand-in for Unity's UnityEngine.TextGenerator, TextGenerationSettings and UIVertex: a plain monospaced layout (each
// character is a quad half the font size wide, lines fontSize*lineSpacing apart, from the top-left of the extents, then
// shifted by the alignment), so vertex positions follow the text. Text.GetGenerationSettings fills the settings.
using System.Collections.Generic;
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position, normal; public Vector4 tangent; public Color32 color;
        public static UIVertex simpleVert => new UIVertex { position = Vector3.zero, normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1), color = new Color32(255, 255, 255, 255) };
    }
    public struct TextGenerationSettings
    {
        public Font font; public Color color; public int fontSize; public float lineSpacing; public TextAnchor textAnchor; public Vector2 generationExtents, pivot;
    }
    public sealed class TextGenerator
    {
        readonly List<UIVertex> m_verts = new List<UIVertex>();
        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { m_verts.Capacity = initialCapacity * 4; }
        public IList<UIVertex> verts => m_verts;
        public int vertexCount => m_verts.Count;
        public Rect rectExtents { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }
        public void Invalidate() => m_verts.Clear();
        public bool Populate(string str, TextGenerationSettings s)
        {
            Invalidate(); str ??= "";
            int size = s.fontSize > 0 ? s.fontSize : 14; fontSizeUsedForBestFit = size;
            // Every character is laid out half the font size wide, and lines break only at
            // newlines, with no wrapping or best fit, whereas Unity measures glyphs from the font
            // and can wrap and resize text.
            float cw = size * 0.5f, lh = size * (s.lineSpacing == 0 ? 1 : s.lineSpacing);
            var ext = s.generationExtents; var lineTexts = str.Split('\n');
            float maxW = 0; foreach (var l in lineTexts) maxW = Mathf.Max(maxW, l.Length * cw);
            float totalH = lineTexts.Length * lh;
            int a = (int)s.textAnchor; float ax = (a % 3) * 0.5f, ay = (a / 3) * 0.5f;
            float left = -ext.x * s.pivot.x, top = ext.y * (1 - s.pivot.y);
            float y = top - (ext.y - totalH) * ay;
            int idx = 0;
            foreach (var l in lineTexts)
            {
                float x = left + (ext.x - l.Length * cw) * ax;
                for (int i = 0; i <= l.Length; i++)
                {
                    if (i == l.Length && idx >= str.Length) break;
                    float w = i < l.Length ? cw : 0;
                    var v = UIVertex.simpleVert; v.color = s.color;
                    v.position = new Vector3(x, y, 0); m_verts.Add(v);
                    v.position = new Vector3(x + w, y, 0); m_verts.Add(v);
                    v.position = new Vector3(x + w, y - lh, 0); m_verts.Add(v);
                    v.position = new Vector3(x, y - lh, 0); m_verts.Add(v);
                    x += w; idx++;
                }
                y -= lh;
            }
            rectExtents = new Rect(left + (ext.x - maxW) * ax, top - (ext.y - totalH) * ay - totalH, maxW, totalH);
            return true;
        }
    }
}
