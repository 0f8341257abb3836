// Stand-in for Unity's UI layout and canvas helpers (UnityEngine.UI): LayoutGroup, Horizontal/VerticalLayoutGroup,
// GridLayoutGroup, ContentSizeFitter, LayoutUtility, CanvasScaler.
// Groups hold their settings; grid and line groups place their active children when rebuilt (once a frame in
// LateUpdate) and size-fitters set preferred sizes.
using System.Collections.Generic;
using UnityEngine.EventSystems;
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
namespace UnityEngine.UI
{

    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
        public RectTransform rectTransform => transform as RectTransform;
        protected List<RectTransform> rectChildren
        {
            get
            {
                var l = new List<RectTransform>();
                foreach (Transform t in transform)
                    if (t.gameObject.activeSelf && t is RectTransform rt) l.Add(rt);
                return l;
            }
        }
        public float preferredWidth { get; protected set; }
        public float preferredHeight { get; protected set; }
        /// <summary>
        /// This lays out both axes and moves the children at once, whereas Unity's version only
        /// gathers horizontal size inputs.
        /// </summary>
        public virtual void CalculateLayoutInputHorizontal() => Arrange();
        protected abstract void Arrange();
        protected void Place(RectTransform c, float x, float y, float w, float h)
        {   // x,y from the top-left of the padded area, as Unity's SetChildAlongAxis with top-left anchors
            c.anchorMin = c.anchorMax = new Vector2(0, 1);
            c.sizeDelta = new Vector2(w, h);
            c.anchoredPosition = new Vector2(x + w * c.pivot.x, -y - h * (1 - c.pivot.y));
        }
        protected float AlignOffset(float free, int axis) { int a = (int)childAlignment; float f = axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f; return free * f; }
        protected virtual void LateUpdate() => Arrange();
        protected override void OnEnable() => Arrange();
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth = true, childControlHeight = true, reverseArrangement;
        protected void Line(int axis)
        {
            var kids = rectChildren; if (reverseArrangement) kids.Reverse();
            var size = rectTransform ? rectTransform.rect.size : Vector2.zero;
            float inner = axis == 0 ? size.x - padding.horizontal : size.y - padding.vertical, cross = axis == 0 ? size.y - padding.vertical : size.x - padding.horizontal;
            float total = 0; var sz = new List<Vector2>();
            // Each child's length is its current rect size, and spare space is split evenly
            // between children; Unity instead uses each child's minimum, preferred and flexible
            // sizes and shares space by flexible weight.
            foreach (var k in kids) { var s = k.rect.size; sz.Add(s); total += s[axis]; }
            total += spacing * Mathf.Max(0, kids.Count - 1);
            bool expand = axis == 0 ? childForceExpandWidth && childControlWidth : childForceExpandHeight && childControlHeight;
            float extra = kids.Count > 0 && expand && inner > total ? (inner - total) / kids.Count : 0;
            float pos = (axis == 0 ? padding.left : padding.top) + (extra == 0 ? AlignOffset(Mathf.Max(0, inner - total), axis) : 0);
            for (int i = 0; i < kids.Count; i++)
            {
                var s = sz[i]; s[axis] += extra;
                bool ctrlCross = axis == 0 ? childControlHeight : childControlWidth, expCross = axis == 0 ? childForceExpandHeight : childForceExpandWidth;
                if (ctrlCross && expCross) s[1 - axis] = cross;
                float off = AlignOffset(Mathf.Max(0, cross - s[1 - axis]), 1 - axis) + (axis == 0 ? padding.top : padding.left);
                if (axis == 0) Place(kids[i], pos, off, s.x, s.y); else Place(kids[i], off, pos, s.x, s.y);
                pos += s[axis] + spacing;
            }
            float pref = total + (axis == 0 ? padding.horizontal : padding.vertical);
            if (axis == 0) preferredWidth = pref; else preferredHeight = pref;
        }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override void Arrange() => Line(1); }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Corner startCorner;
        public Axis startAxis;
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public Constraint constraint;
        public int constraintCount = 2;
        protected override void Arrange()
        {
            var kids = rectChildren; int n = kids.Count;
            var size = rectTransform ? rectTransform.rect.size : Vector2.zero;
            int cols, rows;
            if (constraint == Constraint.FixedColumnCount) { cols = Mathf.Max(1, constraintCount); rows = Mathf.CeilToInt(n / (float)cols); }
            else if (constraint == Constraint.FixedRowCount) { rows = Mathf.Max(1, constraintCount); cols = Mathf.CeilToInt(n / (float)rows); }
            else
            {
                cols = cellSize.x + spacing.x <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.x - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                rows = cellSize.y + spacing.y <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.y - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
                if (startAxis == Axis.Horizontal) { cols = Mathf.Max(1, Mathf.Min(cols, n)); rows = Mathf.CeilToInt(n / (float)cols); } else { rows = Mathf.Max(1, Mathf.Min(rows, n)); cols = Mathf.CeilToInt(n / (float)rows); }
            }
            int cornerX = (int)startCorner % 2, cornerY = (int)startCorner / 2;
            int ax = startAxis == Axis.Horizontal ? Mathf.Min(cols, Mathf.Max(1, n)) : Mathf.CeilToInt(n / (float)Mathf.Max(1, rows));
            int ay = startAxis == Axis.Horizontal ? Mathf.CeilToInt(n / (float)Mathf.Max(1, cols)) : Mathf.Min(rows, Mathf.Max(1, n));
            float w = ax * cellSize.x + Mathf.Max(0, ax - 1) * spacing.x, h = ay * cellSize.y + Mathf.Max(0, ay - 1) * spacing.y;
            float sx = padding.left + AlignOffset(Mathf.Max(0, size.x - padding.horizontal - w), 0), sy = padding.top + AlignOffset(Mathf.Max(0, size.y - padding.vertical - h), 1);
            for (int i = 0; i < n; i++)
            {
                int x, y;
                if (startAxis == Axis.Horizontal) { x = i % Mathf.Max(1, cols); y = i / Mathf.Max(1, cols); } else { x = i / Mathf.Max(1, rows); y = i % Mathf.Max(1, rows); }
                if (cornerX == 1) x = ax - 1 - x; if (cornerY == 1) y = ay - 1 - y;
                Place(kids[i], sx + x * (cellSize.x + spacing.x), sy + y * (cellSize.y + spacing.y), cellSize.x, cellSize.y);
            }
            preferredWidth = padding.horizontal + w; preferredHeight = padding.vertical + h;
        }
    }

    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
        internal void Fit()
        {
            var rt = transform as RectTransform; if (rt == null) return;
            var s = rt.sizeDelta;
            // Only PreferredSize changes the size here, so MinSize acts like Unconstrained,
            // whereas Unity sets the minimum size.
            if (horizontalFit == FitMode.PreferredSize) s.x = LayoutUtility.GetPreferredWidth(rt);
            if (verticalFit == FitMode.PreferredSize) s.y = LayoutUtility.GetPreferredHeight(rt);
            if (s != rt.sizeDelta) rt.sizeDelta = s;
        }
        protected virtual void LateUpdate() => Fit();
    }
    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rt) => Pref(rt, 0);
        public static float GetPreferredHeight(RectTransform rt) => Pref(rt, 1);
        static float Pref(RectTransform rt, int axis)
        {
            // The first layout group, Text or Image found gives the answer, and LayoutElement
            // overrides are never read, whereas Unity chooses among all layout elements by
            // priority.
            var g = rt.GetComponent<LayoutGroup>(); if (g != null) { g.CalculateLayoutInputHorizontal(); return axis == 0 ? g.preferredWidth : g.preferredHeight; }
            var t = rt.GetComponent<Text>(); if (t != null) return axis == 0 ? t.preferredWidth : t.preferredHeight;
            var i = rt.GetComponent<Image>(); if (i != null) return axis == 0 ? i.preferredWidth : i.preferredHeight;
            return 0;
        }
    }

    [RequireComponent(typeof(Canvas)), DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public ScreenMatchMode screenMatchMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight, scaleFactor = 1, referencePixelsPerUnit = 100;
        /// <summary>The canvas scale factor Unity would compute for the current Screen size.</summary>
        protected virtual void Update()
        {
            float f = scaleFactor;
            // ConstantPhysicalSize keeps scaleFactor here, whereas Unity derives the factor from
            // the screen's DPI.
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0 && referenceResolution.y > 0)
            {
                float sw = Screen.width / referenceResolution.x, sh = Screen.height / referenceResolution.y;
                f = screenMatchMode switch
                {
                    ScreenMatchMode.Expand => Mathf.Min(sw, sh),
                    ScreenMatchMode.Shrink => Mathf.Max(sw, sh),
                    _ => Mathf.Pow(2, Mathf.Lerp(Mathf.Log(sw, 2), Mathf.Log(sh, 2), matchWidthOrHeight))
                };
            }
            var c = GetComponent<Canvas>(); if (c != null) { c.scaleFactor = f; c.referencePixelsPerUnit = referencePixelsPerUnit; }
        }
    }
}
