// Stand-in for Unity's immediate-mode GUI: UnityEngine.GUI, GUILayout, GUILayoutOption, GUIStyle, GUIStyleState, GUIContent,
// GUISkin, GUIUtility and Event/EventType. Nothing is drawn; controls answer from what the host did:
//   GUI.HostType(name, text)         the field drawn with that control name (SetNextControlName) takes keyboard focus and
//                                    returns text (cut to its maxLength) the next time it is drawn.
//   GUI.HostTypeAt(point, text)      the same for the field whose rect contains point (GUI coordinates, y down).
//   GUI.HostClick(textOrName)        the next GUI/GUILayout.Button with that text or control name returns true once.
//   GUI.HostClickAt(point)           the next Button whose rect holds point returns true; a field there takes focus.
//   Event.current = new Event{...}   e.g. { type = EventType.KeyUp, keyCode = KeyCode.Return }: the event of the next OnGUI
//                                    frame (it is dropped once a later frame reads Event.current; default: Repaint, None).
//   GUI.HostLabels                   the texts drawn (labels, boxes, buttons, fields) in the latest frame that drew any.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21 }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public sealed class Event
    {
        public EventType type = EventType.Repaint;
        public KeyCode keyCode = KeyCode.None;
        public char character;
        public Vector2 mousePosition, delta;
        public int button, clickCount, displayIndex;
        public EventModifiers modifiers;
        public string commandName = "";
        public float pressure;
        public Event() { }
        public Event(Event other) { type = other.type; keyCode = other.keyCode; character = other.character; mousePosition = other.mousePosition; delta = other.delta; button = other.button; clickCount = other.clickCount; modifiers = other.modifiers; commandName = other.commandName; }
        public EventType rawType => type;
        public bool shift => (modifiers & EventModifiers.Shift) != 0;
        public bool control => (modifiers & EventModifiers.Control) != 0;
        public bool alt => (modifiers & EventModifiers.Alt) != 0;
        public bool command => (modifiers & EventModifiers.Command) != 0;
        public bool capsLock => (modifiers & EventModifiers.CapsLock) != 0;
        public bool numeric => (modifiers & EventModifiers.Numeric) != 0;
        public bool functionKey => (modifiers & EventModifiers.FunctionKey) != 0;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type >= EventType.MouseDown && type <= EventType.MouseDrag || type == EventType.ContextClick;
        public bool isScrollWheel => type == EventType.ScrollWheel;
        public void Use() => type = EventType.Used;
        public EventType GetTypeForControl(int controlID) => type;
        public static Event KeyboardEvent(string key) => new Event { type = EventType.KeyDown, keyCode = Enum.TryParse<KeyCode>(key, true, out var k) ? k : KeyCode.None };
        static Event s_current; static int s_frame = -1;
        public static Event current
        {
            get
            {
                int f = Time.frameCount;
                if (s_current == null || (s_frame >= 0 && s_frame != f)) { s_current = new Event(); s_frame = -2; }
                if (s_frame == -1) s_frame = f;
                return s_current;
            }
            set { s_current = value; s_frame = -1; }
        }
        public override string ToString() => $"Event:{type}   Character:{(int)character}   Modifiers:{modifiers}   KeyCode:{keyCode}";
    }

    [Serializable] public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; public Texture2D[] scaledBackgrounds = new Texture2D[0]; }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
    public enum TextClipping { Overflow, Clip }
    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(), onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
        public TextClipping clipping;
        public ImagePosition imagePosition;
        public Vector2 contentOffset;
        public float fixedWidth, fixedHeight;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other == null) return; name = other.name; normal = other.normal; hover = other.hover; active = other.active; focused = other.focused; border = other.border; margin = other.margin; padding = other.padding; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; }
        public static GUIStyle none => new GUIStyle { name = "none" };
        public float lineHeight => (fontSize > 0 ? fontSize : 13) * 1.2f;
        /// <summary>Stand-in estimate: half the font size a character wide, one line per '\n'.</summary>
        public Vector2 CalcSize(GUIContent c) { var t = c?.text ?? ""; int w = 0; foreach (var l in t.Split('\n')) w = Math.Max(w, l.Length); return new Vector2(w * (fontSize > 0 ? fontSize : 13) * 0.5f + padding.horizontal, t.Split('\n').Length * lineHeight + padding.vertical); }
        public float CalcHeight(GUIContent c, float width) => CalcSize(c).y;
        public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
        public override string ToString() => $"GUIStyle '{name}'";
    }
    [Serializable]
    public class GUIContent
    {
        public string text = "", tooltip = "";
        public Texture image;
        public static GUIContent none => new GUIContent("");
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }
    [Serializable] public sealed class GUISettings { public bool doubleClickSelectsWord = true, tripleClickSelectsLine = true; public Color cursorColor = Color.white, selectionColor = new Color(0.5f, 0.5f, 1); public float cursorFlashSpeed = -1; }
    [Serializable]
    public sealed class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, toggle = new GUIStyle { name = "toggle" }, label = new GUIStyle { name = "label" },
            textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" }, window = new GUIStyle { name = "window" },
            horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(), verticalSlider = new GUIStyle(), verticalSliderThumb = new GUIStyle(),
            horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle(), horizontalScrollbarLeftButton = new GUIStyle(), horizontalScrollbarRightButton = new GUIStyle(),
            verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle(), verticalScrollbarUpButton = new GUIStyle(), verticalScrollbarDownButton = new GUIStyle(), scrollView = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUISettings settings = new GUISettings();
        public GUIStyle FindStyle(string styleName)
        {
            foreach (var s in new[] { box, button, toggle, label, textField, textArea, window, scrollView }) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (var s in customStyles) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
        public GUIStyle GetStyle(string styleName) => FindStyle(styleName) ?? GUIStyle.none;
    }
    public sealed class GUILayoutOption { internal readonly string kind; internal readonly float value; internal GUILayoutOption(string k, float v) { kind = k; value = v; } }
    public enum FocusType { Native, Keyboard, Passive }
    public static class GUIUtility
    {
        public static int hotControl, keyboardControl;
        public static string systemCopyBuffer = "";
        static int next;
        public static int GetControlID(FocusType focus) => ++next;
        public static int GetControlID(int hint, FocusType focus) => ++next;
        public static int GetControlID(FocusType focus, Rect position) => ++next;
        public static Vector2 GUIToScreenPoint(Vector2 p) => p;
        public static Vector2 ScreenToGUIPoint(Vector2 p) => p;
        public static void ExitGUI() { }
        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
    }

    public static class GUI
    {
        static GUISkin s_skin;
        public static GUISkin skin { get => s_skin ??= new GUISkin { name = "DefaultSkin" }; set => s_skin = value; }
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true, changed;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static string tooltip = "";

        // --- host side (stand-in only) ---
        static readonly Dictionary<string, string> typedByName = new Dictionary<string, string>();
        static readonly List<(Vector2 p, string text)> typedAt = new List<(Vector2, string)>();
        static readonly List<string> clicks = new List<string>();
        static readonly List<Vector2> clicksAt = new List<Vector2>();
        static readonly List<string> labels = new List<string>(), lastLabels = new List<string>();
        static int labelFrame = -1;
        static string focused = "", nextName;
        public static void HostType(string controlName, string text) { typedByName[controlName ?? ""] = text ?? ""; focused = controlName ?? ""; }
        public static void HostTypeAt(Vector2 guiPoint, string text) => typedAt.Add((guiPoint, text ?? ""));
        public static void HostClick(string textOrName) => clicks.Add(textOrName);
        public static void HostClickAt(Vector2 guiPoint) => clicksAt.Add(guiPoint);
        public static IReadOnlyList<string> HostLabels { get { Pass(); return labelFrame == Time.frameCount ? labels : lastLabels; } }
        /// <summary>Forgets pending host input and focus (StandIn.Engine.Reset does not know IMGUI).</summary>
        static GUI() { StandIn.Engine.OnReset += HostReset; }
        public static void HostReset() { color = backgroundColor = contentColor = Color.white; enabled = true; changed = false; depth = 0; matrix = Matrix4x4.identity; groups.Clear(); areaOffset = Vector2.zero; typedByName.Clear(); typedAt.Clear(); clicks.Clear(); clicksAt.Clear(); labels.Clear(); lastLabels.Clear(); focused = ""; nextName = null; skin = null; Event.current = null; }
        static void Pass() { int f = Time.frameCount; if (f != labelFrame) { if (labels.Count > 0) { lastLabels.Clear(); lastLabels.AddRange(labels); } labels.Clear(); labelFrame = f; } }
        static string TakeName() { Pass(); var n = nextName ?? ""; nextName = null; return n; }
        static string Draw(string text) { labels.Add(text ?? ""); return text; }
        static Rect Abs(Rect r) { var p = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)); return new Rect(p.x + areaOffset.x, p.y + areaOffset.y, r.width, r.height); }
        static string Field(Rect? position, string text, int maxLength)
        {
            var name = TakeName(); text ??= "";
            bool hit = false; string typed = null;
            if (name.Length > 0 && typedByName.TryGetValue(name, out typed)) { typedByName.Remove(name); hit = true; }
            if (!hit && position.HasValue)
            {
                var r = Abs(position.Value);
                int i = typedAt.FindIndex(t => r.Contains(t.p)); if (i >= 0) { typed = typedAt[i].text; typedAt.RemoveAt(i); hit = true; }
                int c = clicksAt.FindIndex(r.Contains); if (c >= 0) { clicksAt.RemoveAt(c); focused = name; }
            }
            if (hit && enabled)
            {
                focused = name;
                if (maxLength > 0 && typed.Length > maxLength) typed = typed.Substring(0, maxLength);
                if (typed != text) changed = true;
                text = typed;
            }
            Draw(text); return text;
        }
        static bool Press(Rect? position, string text)
        {
            var name = TakeName(); Draw(text);
            if (!enabled) return false;
            int i = clicks.FindIndex(c => c == text || (name.Length > 0 && c == name)); if (i >= 0) { clicks.RemoveAt(i); changed = true; return true; }
            if (position.HasValue) { var r = Abs(position.Value); int j = clicksAt.FindIndex(r.Contains); if (j >= 0) { clicksAt.RemoveAt(j); changed = true; return true; } }
            return false;
        }
        internal static Vector2 areaOffset;
        internal static string LayoutField(string text, int max) => Field(null, text, max);
        internal static bool LayoutPress(string text) => Press(null, text);
        internal static void LayoutDraw(string text) { TakeName(); Draw(text); }

        public static void SetNextControlName(string name) => nextName = name;
        public static string GetNameOfFocusedControl() => focused;
        public static void FocusControl(string name) => focused = name ?? "";
        public static void FocusWindow(int windowID) { }
        public static void UnfocusWindow() { }

        public static void Label(Rect position, string text) { TakeName(); Draw(text); }
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static void Label(Rect position, GUIContent content) => Label(position, content?.text);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Label(position, content?.text);
        public static void Label(Rect position, Texture image) => Label(position, "");
        public static void Box(Rect position, string text) => Label(position, text);
        public static void Box(Rect position, string text, GUIStyle style) => Label(position, text);
        public static void Box(Rect position, GUIContent content) => Label(position, content?.text);
        public static void Box(Rect position, Texture image) => Label(position, "");
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static bool Button(Rect position, string text) => Press(position, text);
        public static bool Button(Rect position, string text, GUIStyle style) => Press(position, text);
        public static bool Button(Rect position, GUIContent content) => Press(position, content?.text);
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => Press(position, content?.text);
        public static bool Button(Rect position, Texture image) => Press(position, image != null ? image.name : "");
        public static bool Button(Rect position, Texture image, GUIStyle style) => Press(position, image != null ? image.name : "");
        public static bool RepeatButton(Rect position, string text) => Press(position, text);
        public static bool Toggle(Rect position, bool value, string text) => Press(position, text) ? !value : value;
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Toggle(position, value, text);
        public static bool Toggle(Rect position, bool value, GUIContent content) => Toggle(position, value, content?.text);
        public static string TextField(Rect position, string text) => Field(position, text, -1);
        public static string TextField(Rect position, string text, int maxLength) => Field(position, text, maxLength);
        public static string TextField(Rect position, string text, GUIStyle style) => Field(position, text, -1);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => Field(position, text, maxLength);
        public static string PasswordField(Rect position, string password, char maskChar) => Field(position, password, -1);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field(position, password, maxLength);
        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) => Field(position, password, -1);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) => Field(position, password, maxLength);
        public static string TextArea(Rect position, string text) => Field(position, text, -1);
        public static string TextArea(Rect position, string text, int maxLength) => Field(position, text, maxLength);
        public static string TextArea(Rect position, string text, GUIStyle style) => Field(position, text, -1);
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) => Field(position, text, maxLength);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { TakeName(); return Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue)); }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) => HorizontalSlider(position, value, topValue, bottomValue);
        public static int Toolbar(Rect position, int selected, string[] texts) { for (int i = 0; i < texts.Length; i++) if (Press(position, texts[i])) selected = i; return selected; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => Toolbar(position, selected, texts);
        public static void BeginGroup(Rect position) => groups.Push(areaOffset += position.position);
        public static void BeginGroup(Rect position, GUIStyle style) => BeginGroup(position);
        public static void BeginGroup(Rect position, string text, GUIStyle style) => BeginGroup(position);
        public static void EndGroup() { if (groups.Count > 0) { var p = groups.Pop(); areaOffset = groups.Count > 0 ? groups.Peek() : Vector2.zero; } }
        internal static readonly Stack<Vector2> groups = new Stack<Vector2>();
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { BeginGroup(position); return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => BeginScrollView(position, scrollPosition, viewRect);
        public static void EndScrollView() => EndGroup();
        public static void EndScrollView(bool handleScrollWheel) => EndGroup();
        public delegate void WindowFunction(int id);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Draw(text); BeginGroup(clientRect); func?.Invoke(id); EndGroup(); return clientRect; }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => Window(id, clientRect, func, text);
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
    }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) => new GUILayoutOption("w", w);
        public static GUILayoutOption Height(float h) => new GUILayoutOption("h", h);
        public static GUILayoutOption MinWidth(float w) => new GUILayoutOption("minw", w);
        public static GUILayoutOption MaxWidth(float w) => new GUILayoutOption("maxw", w);
        public static GUILayoutOption MinHeight(float h) => new GUILayoutOption("minh", h);
        public static GUILayoutOption MaxHeight(float h) => new GUILayoutOption("maxh", h);
        public static GUILayoutOption ExpandWidth(bool e) => new GUILayoutOption("ew", e ? 1 : 0);
        public static GUILayoutOption ExpandHeight(bool e) => new GUILayoutOption("eh", e ? 1 : 0);
        public static void Label(string text, params GUILayoutOption[] options) => GUI.LayoutDraw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.LayoutDraw(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => GUI.LayoutDraw(content?.text);
        public static void Label(Texture image, params GUILayoutOption[] options) => GUI.LayoutDraw("");
        public static void Box(string text, params GUILayoutOption[] options) => GUI.LayoutDraw(text);
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.LayoutDraw(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.LayoutPress(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.LayoutPress(text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUI.LayoutPress(content?.text);
        public static bool Button(Texture image, params GUILayoutOption[] options) => GUI.LayoutPress(image != null ? image.name : "");
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => GUI.LayoutPress(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.LayoutPress(text) ? !value : value;
        public static string TextField(string text, params GUILayoutOption[] options) => GUI.LayoutField(text, -1);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.LayoutField(text, maxLength);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.LayoutField(text, -1);
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) => GUI.LayoutField(text, maxLength);
        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) => GUI.LayoutField(password, -1);
        public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) => GUI.LayoutField(password, maxLength);
        public static string TextArea(string text, params GUILayoutOption[] options) => GUI.LayoutField(text, -1);
        public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) => GUI.LayoutField(text, maxLength);
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => Mathf.Clamp(value, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { for (int i = 0; i < texts.Length; i++) if (GUI.LayoutPress(texts[i])) selected = i; return selected; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => Toolbar(selected, texts, options);
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) => GUI.BeginGroup(screenRect);
        public static void BeginArea(Rect screenRect, string text) { GUI.LayoutDraw(text); GUI.BeginGroup(screenRect); }
        public static void BeginArea(Rect screenRect, GUIStyle style) => GUI.BeginGroup(screenRect);
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) => BeginArea(screenRect, text);
        public static void EndArea() => GUI.EndGroup();
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
    }
}
