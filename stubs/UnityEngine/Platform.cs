// Stand-in for Unity's input, time, application, player prefs, debug and system info (not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Delete, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftBracket, RightBracket, LeftControl, RightControl, LeftShift, RightShift
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown, mouseUp, mousePressNext, mouseReleaseNext;
		/// <summary>The game's Input Manager bindings: button name to key.</summary>
		public static readonly Dictionary<string, KeyCode> Buttons = new Dictionary<string, KeyCode>();
		public static Vector3 mousePosition;

		public static void PressKey(KeyCode k) { pressNext.Add(k); }
		public static void ReleaseKey(KeyCode k) { releaseNext.Add(k); }
		public static void PressMouse() { mousePressNext = true; }
		public static void ReleaseMouse() { mouseReleaseNext = true; }

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear();
			mouseHeld = mouseDown = mouseUp = mousePressNext = mouseReleaseNext = false;
		}
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var k in pressNext) if (held.Add(k)) down.Add(k);
			foreach (var k in releaseNext) if (held.Remove(k)) up.Add(k);
			pressNext.Clear(); releaseNext.Clear();
			mouseDown = mousePressNext && !mouseHeld;
			mouseUp = mouseReleaseNext && mouseHeld;
			if (mouseDown) mouseHeld = true;
			if (mouseUp) mouseHeld = false;
			mousePressNext = mouseReleaseNext = false;
		}
		internal static Event KeyEvent()
		{
			if (down.Count == 0) return new Event();
			KeyCode k = down.First();
			string n = k.ToString();
			char c = n.StartsWith("Alpha") ? n[5] : n.Length == 1 ? char.ToLower(n[0]) : k == KeyCode.Space ? ' ' : '\0';
			return new Event { type = EventType.KeyDown, keyCode = k, character = c };
		}

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetButtonDown(string name) { return Buttons.TryGetValue(name, out var k) && down.Contains(k); }
		public static bool GetMouseButton(int b) { return b == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && mouseUp; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return Engine.time; } }
		public static float realtimeSinceStartup { get { return Engine.realTime; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Application
	{
		public static bool runInBackground;
		public static bool isEditor { get { return Engine.IsEditor; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void OpenURL(string url) { Engine.Output("open " + url); }
		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message?.ToString()); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) {}
		public static void DrawLine(Vector3 a, Vector3 b) {}
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
	}

	/// <summary>A plain text file of key, kind and value lines, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string PathName
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYER_PREFS");
				if (!string.IsNullOrEmpty(p)) return p;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/Quamelin/Circuit Defenders/prefs");
			}
		}
		internal static void Reset() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(PathName))
					foreach (var line in File.ReadAllLines(PathName))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\\\", "\\"); }
		static void Write(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(PathName)));
			File.WriteAllLines(PathName, Values.Select(kv => kv.Key + "\t" + Escape(kv.Value)));
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetString(string key, string value) { Write(key, value ?? ""); }
		public static void SetInt(string key, int value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }
	}
}
