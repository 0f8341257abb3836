// Stand-in for Unity's UI graphics: UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage, Text, Mask,
// and UnityEngine.Canvas, CanvasGroup, CanvasRenderer. They keep their values;
// nothing is drawn. CrossFadeAlpha/CrossFadeColor fade the CanvasRenderer colour over frames as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
namespace UnityEngine
{
    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1, referencePixelsPerUnit = 100;
        public Canvas rootCanvas { get { var c = this; for (var p = transform.parent; p != null; p = p.parent) { var k = p.GetComponent<Canvas>(); if (k) c = k; } return c; } }
    }
    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get => m_alpha; set => m_alpha = Mathf.Clamp01(value); }
        float m_alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
        /// <summary>True when no enabled CanvasGroup on t or above makes it non-interactable.</summary>
        internal static bool AllowsInteraction(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }
    [DisallowMultipleComponent]
    public sealed class CanvasRenderer : Component
    {
        Color m_color = Color.white;
        public Color GetColor() => m_color;
        public void SetColor(Color c) => m_color = c;
    }
}
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public static Material defaultGraphicMaterial => m_default ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
        static Material m_default;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public virtual Color color { get => m_Color; set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public bool raycastTarget = true;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Texture mainTexture => null;
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer { get { var c = GetComponent<CanvasRenderer>(); return c ? c : gameObject.AddComponent<CanvasRenderer>(); } }
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// These three are empty here, so marking layout, vertices or material dirty queues no
        /// rebuild. Unity registers the graphic with the canvas update system instead.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
        [NonSerialized] Coroutine fade;
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            var cr = canvasRenderer; if (cr == null || (!useRGB && !useAlpha)) return;
            var from = cr.GetColor();
            if (!useRGB) targetColor = new Color(from.r, from.g, from.b, targetColor.a);
            if (!useAlpha) targetColor.a = from.a;
            if (fade != null) StopCoroutine(fade);
            if (duration <= 0 || !isActiveAndEnabled) { cr.SetColor(targetColor); return; }
            fade = StartCoroutine(Fade(cr, from, targetColor, duration, ignoreTimeScale));
        }
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => CrossFadeColor(new Color(1, 1, 1, alpha), duration, ignoreTimeScale, true, false);
        IEnumerator Fade(CanvasRenderer cr, Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0; t < duration;)
            {
                yield return null;
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (cr) cr.SetColor(Color.Lerp(from, to, t / duration));
            }
            fade = null;
        }
    }
    /// <summary>
    /// This adds nothing to Graphic here, while Unity's MaskableGraphic adds the maskable property
    /// and stencil clipping.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        Sprite m_OverrideSprite;
        float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool preserveAspect;
        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : null;
        public float pixelsPerUnit { get { float sp = overrideSprite ? overrideSprite.pixelsPerUnit : 100, rp = canvas ? canvas.referencePixelsPerUnit : 100; return sp / rp; } }
        public float preferredWidth => overrideSprite ? overrideSprite.rect.width / pixelsPerUnit : 0;
        public float preferredHeight => overrideSprite ? overrideSprite.rect.height / pixelsPerUnit : 0;
        public override void SetNativeSize()
        {
            if (overrideSprite == null || rectTransform == null) return;
            var rt = rectTransform; rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(overrideSprite.rect.width / pixelsPerUnit, overrideSprite.rect.height / pixelsPerUnit);
            SetAllDirty();
        }
    }
    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { if (m_Texture != value) { m_Texture = value; SetAllDirty(); } } }
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => m_Texture;
        public override void SetNativeSize()
        {
            if (m_Texture == null || rectTransform == null) return;
            var rt = rectTransform; rt.anchorMax = rt.anchorMin;
            // Unity rounds each side to a whole number and this stub does not: a 100-pixel-wide
            // texture with uvRect width 0.333 gives 33.3 here and 33 in Unity.
            rt.sizeDelta = new Vector2(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height);
        }
    }
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set { if (m_Text != value) { m_Text = value ?? ""; SetVerticesDirty(); } } }
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public float lineSpacing = 1;
        public override Texture mainTexture => font != null ? font.material?.mainTexture : null;
        /// <summary>Stand-in estimate: half the font size a character, the longest line; lines by fontSize*lineSpacing.</summary>
        public virtual float preferredWidth { get { int m = 0; foreach (var l in (m_Text ?? "").Split('\n')) m = Math.Max(m, l.Length); return m * fontSize * 0.5f; } }
        public virtual float preferredHeight => (m_Text ?? "").Split('\n').Length * fontSize * lineSpacing;
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, textAnchor = alignment, generationExtents = extents, pivot = rectTransform ? rectTransform.pivot : new Vector2(0.5f, 0.5f) };
    }
    /// <summary>
    /// This does nothing here, while Unity's Mask clips child graphics to its own shape with the
    /// stencil buffer and has a showMaskGraphic option.
    /// </summary>
    public class Mask : UIBehaviour { }
}
