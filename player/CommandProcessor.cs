// The player's command processor: the typed commands the README lists, for the program, tests and other harnesses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class CommandProcessor
{
	readonly Action<string> output;

	public CommandProcessor(Action<string> output)
	{
		this.output = output;
	}

	/// <summary>Options --editor and --platform NAME; then _Setup loads and runs its first frame.</summary>
	public void Start(params string[] args)
	{
		Engine.Reset();
		Engine.Output = output;
		Engine.IsEditor = args.Contains("--editor");
		int p = Array.IndexOf(args, "--platform");
		Engine.Platform = p >= 0 && p + 1 < args.Length ? Enum.Parse<RuntimePlatform>(args[p + 1]) : RuntimePlatform.LinuxPlayer;
		Scenes.Register();
		Engine.LoadScene("_Setup");
		Engine.RunFrame();
	}

	/// <summary>Runs one command line; false when the player ends.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "quit": Engine.Quit(); return false;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { output("not a number " + rest); break; }
				int frames = (int)Math.Round(seconds / Engine.FrameTime);
				for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.RunFrame();
				break;
			case "show":
				foreach (var c in GUI.Controls) output(c.ToString());
				break;
			case "objects":
				Camera cam = Camera.main;
				foreach (var go in Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name.Contains(rest)))
				{
					Vector3 pos = go.transform.position;
					string screen = cam == null ? "" : " screen " + (Vector2)cam.WorldToScreenPoint(pos);
					output(go.name + " tag " + go.tag + " at " + pos + screen);
				}
				break;
			case "click":
				int index;
				if (!int.TryParse(rest, out index))
				{
					var found = GUI.Controls.FirstOrDefault(c => !c.Disabled && (c.Text.Trim() == rest || c.Tooltip == rest || c.Style == rest));
					if (found == null) { output("no enabled control " + rest); break; }
					index = found.Index;
				}
				GUI.Click(index);
				Settle();
				break;
			case "set":
				string[] parts = rest.Split(' ', 2);
				if (!int.TryParse(parts[0], out index)) { output("not a number " + parts[0]); break; }
				GUI.Set(index, parts.Length > 1 ? parts[1] : "");
				Settle();
				break;
			case "mouse":
				string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float x, y;
				if (xy.Length < 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) { output("not a position " + rest); break; }
				Input.mousePosition = new Vector3(x, y, 0);
				break;
			case "down": Input.PressMouse(); Settle(); break;
			case "up": Input.ReleaseMouse(); Settle(); break;
			case "key":
				KeyCode k;
				if (!Enum.TryParse(rest, out k)) { output("unknown key " + rest); break; }
				Input.PressKey(k); Engine.RunFrame();
				Input.ReleaseKey(k); Engine.RunFrame();
				break;
			case "hold": if (Enum.TryParse(rest, out k)) Input.PressKey(k); else output("unknown key " + rest); break;
			case "release": if (Enum.TryParse(rest, out k)) Input.ReleaseKey(k); else output("unknown key " + rest); break;
			default: output("unknown command " + words[0]); break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>The frame a command acts in, then one more, so the GUI shown next holds its effect.</summary>
	static void Settle()
	{
		Engine.RunFrame();
		if (!Engine.QuitRequested) Engine.RunFrame();
	}
}
