// Stand-in for UnityEngine's immediate-mode GUI: GUI, GUIStyle, Event. Nothing is drawn; each control
// of a frame is recorded with its absolute rect (groups applied) and text, so the host can print the
// screen. A Button or RepeatButton answers true in the frame of the host's click when the click falls
// in its rect (inside its groups); the first such control takes the click, scripts taking input in
// GUI.depth order, front first. TextField takes the text the host types while it has the focus.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public bool stretchWidth = true;
        public float fixedWidth, fixedHeight;
    }

    public class GuiEntry
    {
        public string Kind, Text, Style;
        public Rect Rect;
        public int Depth;
        public override string ToString() => $"{Kind} [{Rect}] \"{Text?.Replace("\n", "\\n")}\"{(string.IsNullOrEmpty(Style) ? "" : " (" + Style + ")")}";
    }

    public class Event
    {
        /// <summary>
        /// One Event object serves the whole run, and its mouse state comes straight from Input; in
        /// Unity, Event.current changes with each OnGUI call because each call handles a single
        /// event.
        /// </summary>
        public static Event current { get; } = new Event();
        public bool isMouse => Input.Clicked;
        public Vector2 mousePosition => GUI.ToLocal(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }

    public static class GUI
    {
        public static int depth;
        public static bool enabled = true;
        public static Color color = Color.white;
        static readonly Stack<Rect> groups = new Stack<Rect>();
        static Vector2 offset;
        static bool clickTaken;
        static string nextName = "", focused = "";
        static readonly HashSet<string> named = new HashSet<string>();
        static List<GuiEntry> building = new List<GuiEntry>();
        public static IReadOnlyList<GuiEntry> LastFrame { get; private set; } = new List<GuiEntry>();

        internal static void Reset() { focused = ""; LastFrame = new List<GuiEntry>(); building = new List<GuiEntry>(); }

        internal static void BeginFrame()
        {
            building = new List<GuiEntry>();
            clickTaken = false;
            named.Clear();
        }
        internal static void Finish() { LastFrame = building.OrderByDescending(e => e.Depth).ToList(); }

        internal static void BeginScript(MonoBehaviour mb) { groups.Clear(); offset = Vector2.zero; enabled = true; color = Color.white; }
        internal static void EndScript() { groups.Clear(); offset = Vector2.zero; }

        internal static Vector2 ToLocal(Vector2 p) => p - offset;

        static Rect Abs(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

        internal static void Record(string kind, Rect r, string text, GUIStyle style) =>
            building.Add(new GuiEntry { Kind = kind, Rect = Abs(r), Text = text ?? "", Style = string.IsNullOrEmpty(style?.name) ? style?.normal.background?.name : style.name, Depth = depth });

        static bool Hit(Rect r)
        {
            if (!Input.Clicked || clickTaken || !enabled) return false;
            var p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (!Abs(r).Contains(p) || groups.Any(g => !g.Contains(p))) return false;
            clickTaken = true;
            return true;
        }

        public static void BeginGroup(Rect r)
        {
            var abs = Abs(r);
            groups.Push(abs);
            offset = new Vector2(abs.x, abs.y);
        }
        public static void EndGroup()
        {
            if (groups.Count > 0) groups.Pop();
            offset = groups.Count > 0 ? new Vector2(groups.Peek().x, groups.Peek().y) : Vector2.zero;
        }

        public static void Box(Rect r, string text) => Record("box", r, text, null);
        public static void Box(Rect r, string text, GUIStyle style) => Record("box", r, text, style);
        public static void Label(Rect r, string text) => Record("label", r, text, null);
        public static void Label(Rect r, string text, GUIStyle style) => Record("label", r, text, style);
        public static void DrawTexture(Rect r, Texture image) => Record("texture", r, image?.name, null);

        public static bool Button(Rect r, string text) => Button(r, text, null);
        public static bool Button(Rect r, string text, GUIStyle style) { Record("button", r, text, style); return Hit(r); }
        public static bool RepeatButton(Rect r, string text) => RepeatButton(r, text, null);
        /// <summary>
        /// RepeatButton answers like Button, true only in the frame of a click; Unity's
        /// RepeatButton keeps returning true while the mouse is held down on it.
        /// </summary>
        public static bool RepeatButton(Rect r, string text, GUIStyle style) { Record("button", r, text, style); return Hit(r); }

        public static void SetNextControlName(string name) => nextName = name;
        public static string GetNameOfFocusedControl() => named.Contains(focused) ? focused : ""; // a control not drawn this frame has no focus
        public static void FocusControl(string name) => focused = name;

        public static string TextField(Rect r, string text, GUIStyle style) => TextField(r, text, -1, style);
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style)
        {
            string name = nextName; nextName = "";
            named.Add(name);
            if (Hit(r)) focused = name;
            if (focused == name && Input.typed.Length > 0)
            {
                foreach (char ch in Input.typed)
                    text = ch == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + ch;
                if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            }
            Record("textfield", r, text, style);
            return text;
        }
    }
}
