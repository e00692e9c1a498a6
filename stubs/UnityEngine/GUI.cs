// Stand-in for Unity's immediate-mode GUI (not Unity's code): every control drawn is recorded in drawing
// order; a click or a value set by the player acts on that control in the next frame. No layout is computed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class GUIControl
	{
		public int Index;
		public string Kind, Text, Tooltip, Style;
		public bool Disabled;
		public override string ToString()
		{
			string text = Text != "" ? Text : Tooltip;
			return "[" + Index + "] " + Kind + " \"" + text + "\"" + (Style != "" ? " (" + Style + ")" : "") + (Disabled ? " disabled" : "");
		}
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() {}
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip ?? ""; }
		public static implicit operator GUIContent(string text) { return new GUIContent(text); }
		public static implicit operator GUIContent(Texture image) { return new GUIContent(image); }
	}

	public class GUIStyle
	{
		public string name = "";
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object {}

	public class GUILayoutOption {}

	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public char character;
		public static Event current = new Event();
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static GUISkin skin;
		public static string tooltip = "";

		/// <summary>The controls of the last frame.</summary>
		public static List<GUIControl> Controls = new List<GUIControl>();
		static List<GUIControl> drawing = new List<GUIControl>();
		static int clickIndex = -1, setIndex = -1;
		static string setValue;
		static readonly Stack<Vector2> origins = new Stack<Vector2>();

		/// <summary>Presses control N in the next frame.</summary>
		public static void Click(int index) { clickIndex = index; }
		/// <summary>Gives text field or slider N a value in the next frame.</summary>
		public static void Set(int index, string value) { setIndex = index; setValue = value; }

		internal static void Reset() { Controls = new List<GUIControl>(); clickIndex = setIndex = -1; }
		internal static void BeginFrame()
		{
			drawing = new List<GUIControl>();
			Event.current = Input.KeyEvent();
		}
		internal static void BeginBehaviour()
		{
			color = Color.white; enabled = true; tooltip = "";
			origins.Clear(); origins.Push(new Vector2(0, 0));
		}
		internal static void EndFrame()
		{
			Controls = drawing;
			clickIndex = setIndex = -1;
		}

		internal static int Record(string kind, GUIContent content, GUIStyle style, Rect? rect)
		{
			content = content ?? new GUIContent();
			var c = new GUIControl { Index = drawing.Count, Kind = kind, Text = content.text ?? "", Tooltip = content.tooltip ?? "", Style = style?.name ?? "", Disabled = !enabled };
			drawing.Add(c);
			// as in Unity's event pass, a pass that delivers a click or a set fills no tooltip
			if (rect is Rect r && c.Tooltip != "" && clickIndex < 0 && setIndex < 0)
			{
				Vector2 o = origins.Peek();
				var mouse = new Vector2(Input.mousePosition.x - o.x, Screen.height - Input.mousePosition.y - o.y);
				if (r.Contains(mouse)) tooltip = c.Tooltip;
			}
			return c.Index;
		}
		internal static bool Pressed(int index) { return index == clickIndex && enabled; }
		internal static bool Setting(int index, out string value)
		{
			value = setValue;
			return index == setIndex && enabled;
		}
		internal static bool Toggled(int index, bool value) { return Pressed(index) ? !value : value; }
		internal static float Slid(int index, float value)
		{
			return Setting(index, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : value;
		}
		internal static void PushOrigin(Rect r) { Vector2 o = origins.Peek(); origins.Push(new Vector2(o.x + r.x, o.y + r.y)); }
		internal static void PopOrigin() { if (origins.Count > 1) origins.Pop(); }

		public static void Label(Rect r, GUIContent content) { Record("Label", content, null, r); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", content, style, r); }
		public static void Box(Rect r, GUIContent content) { Record("Box", content, null, r); }
		public static void Box(Rect r, GUIContent content, GUIStyle style) { Record("Box", content, style, r); }
		public static bool Button(Rect r, GUIContent content) { return Button(r, content, null); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return Pressed(Record("Button", content, style, r)); }
		public static bool Toggle(Rect r, bool value, GUIContent content) { return Toggle(r, value, content, null); }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style) { return Toggled(Record("Toggle", content, style, r), value); }
		public static float HorizontalSlider(Rect r, float value, float min, float max) { return Slid(Record("Slider", value.ToString(CultureInfo.InvariantCulture), null, r), value); }
		public static void DrawTexture(Rect r, Texture image) {}
		public static void BeginGroup(Rect r) { BeginGroup(r, null, null); }
		public static void BeginGroup(Rect r, GUIContent content) { BeginGroup(r, content, null); }
		public static void BeginGroup(Rect r, GUIContent content, GUIStyle style)
		{
			if (content != null && (content.text != "" || content.tooltip != "")) Record("Group", content, style, r);
			PushOrigin(r);
		}
		public static void EndGroup() { PopOrigin(); }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent title) { return Window(id, r, func, title, null); }
		public static Rect Window(int id, Rect r, WindowFunction func, GUIContent title, GUIStyle style)
		{
			Record("Window", title, style, r);
			PushOrigin(r);
			try { func(id); } finally { PopOrigin(); }
			return r;
		}
		public static void DragWindow() {}
		public static void DragWindow(Rect r) {}
		public static void FocusWindow(int id) {}
		public static void SetNextControlName(string name) {}
		public static void FocusControl(string name) {}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static void Space(float pixels) {}
		public static void FlexibleSpace() {}

		public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Record("Label", content, null, null); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", content, style, null); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, null, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(GUI.Record("Button", content, style, null)); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content, null, options); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggled(GUI.Record("Toggle", content, style, null), value); }
		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			if (!GUI.Setting(GUI.Record("TextField", text, null, null), out string value)) return text;
			return maxLength >= 0 && value.Length > maxLength ? value.Substring(0, maxLength) : value;
		}
		public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] options)
		{
			return GUI.Slid(GUI.Record("Slider", value.ToString(CultureInfo.InvariantCulture), null, null), value);
		}

		public static void BeginArea(Rect r) { BeginArea(r, null, null); }
		public static void BeginArea(Rect r, GUIContent content) { BeginArea(r, content, null); }
		public static void BeginArea(Rect r, GUIContent content, GUIStyle style)
		{
			if (content != null && (content.text != "" || content.tooltip != "")) GUI.Record("Area", content, style, r);
			GUI.PushOrigin(r);
		}
		public static void EndArea() { GUI.PopOrigin(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) {}
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) {}
		public static void EndHorizontal() {}
		public static void BeginVertical(params GUILayoutOption[] options) {}
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {}
		public static void EndVertical() {}
	}
}
