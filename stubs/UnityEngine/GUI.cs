// Stand-in for the engine's immediate-mode GUI (IMGUI): GUI, GUILayout, GUIUtility, GUISkin,
// GUIStyle, GUIContent and Event. Part of the plain engine stand-in in stubs/UnityEngine: nothing
// is rendered; controls react to the host's mouse and key events at their rects, and every text
// and texture drawn in the last repaint pass is recorded for the host's `screen` command.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout, Used }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Event
    {
        public static Event current { get; internal set; } = new Event { type = EventType.Layout };

        public EventType type { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public int button { get; internal set; }
        internal char character;
        internal Vector2 screenMouse;

        /// <summary>The pointer in the coordinates of the current group or window.</summary>
        public Vector2 mousePosition => GUI.ToLocal(screenMouse);

        public void Use() => type = EventType.Used;
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text) : this(text, string.Empty) { }

        public GUIContent(string text, string tooltip)
        {
            this.text = text ?? string.Empty;
            this.tooltip = tooltip ?? string.Empty;
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        internal string name = string.Empty;
        public TextAnchor alignment;
        public bool wordWrap;
        public int fontSize;
        public float fixedHeight;
        public float fixedWidth;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            fontSize = other.fontSize;
            fixedHeight = other.fixedHeight;
            fixedWidth = other.fixedWidth;
            normal = new GUIStyleState { textColor = other.normal.textColor };
            hover = new GUIStyleState { textColor = other.hover.textColor };
            active = new GUIStyleState { textColor = other.active.textColor };
        }

        public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);

        /// <summary>A plain text measure: 0.55 em a character, 1.3 em a line, rich-text tags left out.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 14;
            string[] lines = GUI.StripTags(content.text).Split('\n');
            return new Vector2(lines.Max(l => l.Length) * size * 0.55f, lines.Length * size * 1.3f);
        }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

        public GUIStyle box => GetStyle("box");
        public GUIStyle label => GetStyle("label");

        public GUIStyle FindStyle(string styleName) => styles.TryGetValue(styleName, out GUIStyle s) ? s : null;

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s != null) return s;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return new GUIStyle();
        }

        /// <summary>A skin file: one style a line, "name key=value ...", with fixedWidth, fixedHeight, fontSize, wordWrap, alignment and textColor, hoverColor, activeColor as r,g,b,a.</summary>
        internal static GUISkin Parse(string name, IEnumerable<string> lines)
        {
            var skin = new GUISkin { name = name };
            foreach (string raw in lines)
            {
                string[] parts = raw.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
                var style = new GUIStyle { name = parts[0] };
                foreach (string[] kv in parts.Skip(1).Select(p => p.Split('=')))
                {
                    Color Col() { float[] c = kv[1].Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Color(c[0], c[1], c[2], c[3]); }
                    switch (kv[0])
                    {
                        case "fixedWidth": style.fixedWidth = float.Parse(kv[1]); break;
                        case "fixedHeight": style.fixedHeight = float.Parse(kv[1]); break;
                        case "fontSize": style.fontSize = int.Parse(kv[1]); break;
                        case "wordWrap": style.wordWrap = bool.Parse(kv[1]); break;
                        case "alignment": style.alignment = System.Enum.Parse<TextAnchor>(kv[1]); break;
                        case "textColor": style.normal.textColor = Col(); break;
                        case "hoverColor": style.hover.textColor = Col(); break;
                        case "activeColor": style.active.textColor = Col(); break;
                    }
                }
                skin.styles[style.name] = style;
            }
            return skin;
        }

        internal static readonly GUISkin Default = Parse("Default", new[] { "box", "label", "button", "toggle", "textfield" });
    }

    public static class GUILayout
    {
        /// <summary>
        /// Both do nothing, so no layout is computed; in Unity they open and close a vertical
        /// layout group for GUILayout controls.
        /// </summary>
        public static void BeginVertical() { }
        public static void EndVertical() { }
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1))
                * Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, new Vector3(1, 1, 1)) * GUI.matrix;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0), Quaternion.Euler(0, 0, angle), new Vector3(1, 1, 1))
                * Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0), Quaternion.identity, new Vector3(1, 1, 1)) * GUI.matrix;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>One thing drawn: its kind, text and rect on the screen.</summary>
        public sealed class Drawn
        {
            public string Kind, Text;
            public Rect Rect;
            public override string ToString() => Kind + " \"" + Text.Replace("\n", "\\n") + "\" " + Rect;
        }

        static GUISkin currentSkin;
        static readonly Stack<Vector2> origins = new Stack<Vector2>();
        static readonly List<Event> queued = new List<Event>();
        static List<Drawn> drawing = new List<Drawn>();
        static int controlBase, controlCount, hotControl, focusedControl;
        static string nextControlName, focusedName;
        static Vector2 pointer;

        /// <summary>What the last repaint pass drew.</summary>
        public static List<Drawn> LastDrawn { get; private set; } = new List<Drawn>();

        public static GUISkin skin { get => currentSkin ?? GUISkin.Default; set => currentSkin = value; }
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; private set; } = string.Empty;

        internal static string StripTags(string text) => Regex.Replace(text ?? string.Empty, "</?(b|i|color|size)[^>]*>", string.Empty);

        /// <summary>Queues an input event for the next frame's GUI passes.</summary>
        public static void Queue(EventType type, KeyCode key = KeyCode.None, char character = '\0', int button = 0)
        {
            queued.Add(new Event { type = type, keyCode = key, character = character, button = button });
        }

        public static void MovePointer(float x, float y) => pointer = new Vector2(x, y);

        internal static void RunPasses(List<MonoBehaviour> behaviours)
        {
            List<Event> events = queued.ToList();
            queued.Clear();
            // Only the queued input events and one Repaint reach OnGUI; Unity also sends a Layout
            // event before each of them, so code that runs only on Layout never runs here.
            events.Add(new Event { type = EventType.Repaint });
            foreach (Event e in events)
            {
                e.screenMouse = pointer;
                drawing = new List<Drawn>();
                foreach (MonoBehaviour mb in behaviours)
                {
                    if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    currentSkin = null;
                    color = Color.white;
                    enabled = true;
                    matrix = Matrix4x4.identity;
                    tooltip = string.Empty;
                    origins.Clear();
                    origins.Push(Vector2.zero);
                    controlBase = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(mb) * 4096;
                    controlCount = 0;
                    Event.current = e;
                    Engine.Call(mb, "OnGUI");
                }
                if (e.type == EventType.Repaint) LastDrawn = drawing;
            }
        }

        static Vector2 Origin => origins.Count > 0 ? origins.Peek() : Vector2.zero;

        internal static Vector2 ToLocal(Vector2 screen)
        {
            Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(screen.x, screen.y, 0));
            return new Vector2(p.x - Origin.x, p.y - Origin.y);
        }

        static Rect ToScreen(Rect r)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + Origin.x, r.y + Origin.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + r.width + Origin.x, r.y + r.height + Origin.y, 0));
            return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }

        static void Record(string kind, string text, Rect r)
        {
            if (Event.current.type == EventType.Repaint) drawing.Add(new Drawn { Kind = enabled ? kind : kind + " (disabled)", Text = text ?? string.Empty, Rect = ToScreen(r) });
        }

        static int NextControl(out string controlName)
        {
            controlName = nextControlName;
            nextControlName = null;
            return controlBase + ++controlCount;
        }

        // A press and release inside the rect; true on the release.
        static bool Clicked(int id, Rect r)
        {
            Event e = Event.current;
            bool inside = r.Contains(e.mousePosition);
            if (e.type == EventType.MouseDown && e.button == 0 && inside && enabled)
            {
                hotControl = id;
                e.Use();
            }
            else if (e.type == EventType.MouseUp && hotControl == id)
            {
                hotControl = 0;
                e.Use();
                return inside && enabled;
            }
            return false;
        }

        static void Tip(GUIContent content, Rect r)
        {
            if (content.tooltip.Length > 0 && r.Contains(Event.current.mousePosition)) tooltip = content.tooltip;
        }

        public static void Label(Rect position, string text) => Record("label", text, position);
        public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, position);
        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Tip(content, position);
            Record("label", content.text, position);
        }

        public static void Box(Rect position, string text) => Record("box", text, position);
        public static void Box(Rect position, string text, GUIStyle style) => Record("box", text, position);
        /// <summary>
        /// Unlike the Label overload with content, this does not take up the content's tooltip,
        /// whereas Unity sets GUI.tooltip for a box under the pointer as well.
        /// </summary>
        public static void Box(Rect position, GUIContent content, GUIStyle style) => Record("box", content.text, position);

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text));

        public static bool Button(Rect position, GUIContent content)
        {
            int id = NextControl(out _);
            Tip(content, position);
            Record("button", content.text, position);
            return Clicked(id, position);
        }

        public static bool Toggle(Rect position, bool value, string text) => Toggle(position, value, text, skin.GetStyle("toggle"));

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            int id = NextControl(out _);
            Record(value ? "toggle [x]" : "toggle [ ]", text, position);
            return Clicked(id, position) ? !value : value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            int id = NextControl(out _);
            Event e = Event.current;
            if (e.type == EventType.MouseDown && e.button == 0 && enabled && position.Contains(e.mousePosition))
            {
                hotControl = id;
                e.Use();
            }
            // With no drag events, the value follows the pointer only at the press and at the
            // release; Unity also moves it with each drag in between.
            if (hotControl == id && (e.type == EventType.MouseDown || e.type == EventType.MouseUp))
            {
                value = Mathf.Lerp(leftValue, rightValue, Mathf.InverseLerp(position.x, position.x + position.width, e.mousePosition.x));
                if (e.type == EventType.MouseUp) hotControl = 0;
                e.Use();
            }
            Record("slider", value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), position);
            return value;
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            int id = NextControl(out string controlName);
            Event e = Event.current;
            if (e.type == EventType.MouseDown && e.button == 0 && enabled && position.Contains(e.mousePosition))
            {
                focusedControl = id;
                focusedName = controlName;
                e.Use();
            }
            bool focused = controlName != null ? controlName == focusedName : focusedControl == id && focusedName == null;
            if (focused && enabled && e.type == EventType.KeyDown)
            {
                // Keys edit only the end of the text, with no caret or selection, whereas Unity's
                // text field inserts and deletes at its cursor and handles the arrow keys and
                // selection.
                if (e.keyCode == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
                else if (e.character >= ' ') text += e.character;
                if (e.keyCode == KeyCode.Backspace || e.character >= ' ') e.Use();
            }
            Record("textfield", text, position);
            return text;
        }

        public static void DrawTexture(Rect position, Texture image) => RecordTexture(image, position, color.a);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) => RecordTexture(image, position, color.a);

        /// <summary>A texture is recorded by its name, the part of its width drawn (when not all) and the alpha it is tinted with.</summary>
        internal static void RecordTexture(Texture image, Rect r, float alpha, float part = 1f)
        {
            string F(float v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            Record("texture", (image != null ? image.name : "null") + (part < 1f ? " part " + F(part) : string.Empty) + " alpha " + F(alpha), r);
        }

        public static void BeginGroup(Rect position) => origins.Push(Origin + new Vector2(position.x, position.y));
        public static void EndGroup() => origins.Pop();

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => BeginScrollView(position, scrollPosition, viewRect, false, false);

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            // The scroll position stays within the content that does not fit in view.
            scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(viewRect.width - position.width, 0)),
                Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(viewRect.height - position.height, 0)));
            // Nothing outside the view is clipped, so controls out of view are still recorded and
            // can still be clicked, unlike Unity, which clips them; no scroll bars exist, and
            // scrolling comes only from the given position.
            origins.Push(Origin + new Vector2(position.x, position.y) - scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() => origins.Pop();

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            origins.Push(Origin + new Vector2(clientRect.x, clientRect.y));
            // The window function runs at once, the title and frame are not recorded and the rect
            // comes back unchanged; Unity draws windows after the rest of the GUI, in a frame
            // showing the title, and returns the rect moved when the window is dragged.
            try { func(id); }
            finally { origins.Pop(); }
            return clientRect;
        }

        /// <summary>
        /// Window order and focus are not kept, so both do nothing.
        /// </summary>
        public static void BringWindowToFront(int windowID) { }
        public static void FocusWindow(int windowID) { }
        public static void SetNextControlName(string name) => nextControlName = name;
        public static string GetNameOfFocusedControl() => focusedName ?? string.Empty;
        public static void FocusControl(string name) => focusedName = name;
    }
}
