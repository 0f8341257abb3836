// Stand-in for Unity's immediate-mode GUI: UnityEngine.GUI, GUILayout, GUILayoutOption, GUIStyle, GUISkin and
// Event/EventType. Nothing is drawn; controls answer from what the host did (stand-in-only members named Host*):
//   GUI.HostType(name, text)         the field drawn with that control name (SetNextControlName) takes keyboard focus and
//                                    returns text (cut to its maxLength) the next time it is drawn.
//   GUI.HostTypeAt(point, text)      the same for the field whose rect contains point (GUI coordinates, y down).
//   GUI.HostClickAt(point)           the next Button whose rect holds point returns true; a field there takes focus.
//   Event.current = new Event{...}   e.g. { type = EventType.KeyUp, keyCode = KeyCode.Return }: the event of the next OnGUI
//                                    frame (dropped once a later frame reads Event.current; default: Repaint, None).
//   GUI.HostLabels                   the texts drawn (labels, boxes, buttons, fields) in the latest frame that drew any.
//   GUI.HostReset()                  forget pending host input and focus (run on StandIn.Engine.Reset too).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public sealed class Event
    {
        public EventType type = EventType.Repaint;
        public KeyCode keyCode = KeyCode.None;
        public char character;
        public int button;
        static Event s_current; static int s_frame = -1;
        /// <summary>
        /// This getter never returns null: without an event set for this frame it yields a fresh
        /// Repaint event. Unity gives null outside OnGUI.
        /// </summary>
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
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public static GUIStyle none => new GUIStyle { name = "none" };
    }
    [Serializable]
    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" },
            textField = new GUIStyle { name = "textfield" };
    }
    public sealed class GUILayoutOption { internal readonly float value; internal GUILayoutOption(float v) { value = v; } }

    public static class GUI
    {
        static GUISkin s_skin;
        public static GUISkin skin { get => s_skin ??= new GUISkin { name = "DefaultSkin" }; set => s_skin = value; }
        public static bool enabled = true, changed;

        static readonly Dictionary<string, string> typedByName = new Dictionary<string, string>();
        static readonly List<(Vector2 p, string text)> typedAt = new List<(Vector2, string)>();
        static readonly List<Vector2> clicksAt = new List<Vector2>();
        static readonly List<string> labels = new List<string>(), lastLabels = new List<string>();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;
        static int labelFrame = -1;
        static string focused = "", nextName;
        static GUI() { StandIn.Engine.OnReset += HostReset; }
        public static void HostType(string controlName, string text) { typedByName[controlName ?? ""] = text ?? ""; focused = controlName ?? ""; }
        public static void HostTypeAt(Vector2 guiPoint, string text) => typedAt.Add((guiPoint, text ?? ""));
        public static void HostClickAt(Vector2 guiPoint) => clicksAt.Add(guiPoint);
        public static IReadOnlyList<string> HostLabels { get { Pass(); return labelFrame == Time.frameCount && labels.Count > 0 ? labels : lastLabels; } }
        public static void HostReset()
        {
            enabled = true; changed = false; groups.Clear(); offset = Vector2.zero; typedByName.Clear(); typedAt.Clear(); clicksAt.Clear();
            labels.Clear(); lastLabels.Clear(); focused = ""; nextName = null; skin = null; Event.current = null;
        }
        static void Pass() { int f = Time.frameCount; if (f != labelFrame) { if (labels.Count > 0) { lastLabels.Clear(); lastLabels.AddRange(labels); } labels.Clear(); labelFrame = f; } }
        static string TakeName() { Pass(); var n = nextName ?? ""; nextName = null; return n; }
        static Rect Abs(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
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
            labels.Add(text); return text;
        }
        static bool Press(Rect position, string text)
        {
            TakeName(); labels.Add(text ?? "");
            if (!enabled) return false;
            var r = Abs(position); int j = clicksAt.FindIndex(r.Contains); if (j >= 0) { clicksAt.RemoveAt(j); changed = true; return true; }
            return false;
        }
        internal static void Draw(string text) { TakeName(); labels.Add(text ?? ""); }
        internal static void BeginGroup(Rect position) => groups.Push(offset += position.position);
        internal static void EndGroup() { if (groups.Count > 0) groups.Pop(); offset = groups.Count > 0 ? groups.Peek() : Vector2.zero; }

        public static void SetNextControlName(string name) => nextName = name;
        public static string GetNameOfFocusedControl() => focused;
        public static void FocusControl(string name) => focused = name ?? "";
        public static void Box(Rect position, string text) => Draw(text);
        public static bool Button(Rect position, string text) => Press(position, text);
        public static string TextField(Rect position, string text) => Field(position, text, -1);
        public static string TextField(Rect position, string text, int maxLength) => Field(position, text, maxLength);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => Field(position, text, maxLength);
        /// <summary>
        /// maskChar and style are ignored, so the plain password, not mask characters, goes into
        /// HostLabels. Unity shows the mask character.
        /// </summary>
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field(position, password, maxLength);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) => Field(position, password, maxLength);
        public static string TextArea(Rect position, string text, int maxLength) => Field(position, text, maxLength);
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) => Field(position, text, maxLength);
    }

    public static class GUILayout
    {
        /// <summary>
        /// Width and Height build the same option holding only the number, so nothing tells them
        /// apart. Unity's options keep which dimension they set.
        /// </summary>
        public static GUILayoutOption Width(float w) => new GUILayoutOption(w);
        public static GUILayoutOption Height(float h) => new GUILayoutOption(h);
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Draw(text);
        public static void BeginArea(Rect screenRect) => GUI.BeginGroup(screenRect);
        public static void BeginArea(Rect screenRect, GUIStyle style) => GUI.BeginGroup(screenRect);
        public static void EndArea() => GUI.EndGroup();
        /// <summary>
        /// This returns the given position unchanged and opens no clip region. Unity returns the
        /// position as moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }
}
