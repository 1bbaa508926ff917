using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the first level and plays it from standard input, one command a line:
/// "N key..." holds the keys (left, right, up, down, jump, fire) for N steps, and "click TEXT"
/// presses the GUI button with that text in the next step. After each command it prints what the
/// screen shows.
/// </summary>
public static class Program {

	public static void Main() {
		Engine.Run(Levels.names, Levels.Build);
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (!Play(words)) {
				Console.WriteLine("can't read: " + line);
				continue;
			}
			Console.WriteLine(Screen());
		}
	}

	/// <summary>
	/// Carries out one command; false where it can't be read.
	/// </summary>
	public static bool Play(string[] words) {
		if (words[0] == "click" && words.Length > 1) {
			Hold(new string[0]);
			GUI.pressed = string.Join(" ", words.Skip(1));
			Engine.Step();
			return true;
		}
		int steps;
		string[] keys = words.Skip(1).ToArray();
		string[] known = { "left", "right", "up", "down", "jump", "fire" };
		if (!int.TryParse(words[0], out steps) || steps < 1 || keys.Any(k => !known.Contains(k)))
			return false;
		Hold(keys);
		for (int i = 0; i < steps; i++)
			Engine.Step();
		Hold(new string[0]);
		return true;
	}

	static void Hold(string[] keys) {
		Input.axes["Horizontal"] = (keys.Contains("right") ? 1 : 0) - (keys.Contains("left") ? 1 : 0);
		Input.axes["Vertical"] = (keys.Contains("up") ? 1 : 0) - (keys.Contains("down") ? 1 : 0);
		Input.buttons.Clear();
		if (keys.Contains("jump"))
			Input.buttons.Add("Jump");
		if (keys.Contains("fire"))
			Input.buttons.Add("Fire1");
	}

	/// <summary>
	/// The level and step, the player, the GUI drawn in the last step, the objects shown and the
	/// sounds played since the last command.
	/// </summary>
	public static string Screen() {
		List<string> lines = new List<string>();
		lines.Add(string.Format("== {0}, step {1}", Engine.levelName, Engine.steps));
		GameObject player = GameObject.Find("Player");
		if (player != null) {
			PlayerControl control = player.GetComponent<PlayerControl>();
			lines.Add(string.Format(CultureInfo.InvariantCulture, "player: horizPos {0:0.00}, vertPos {1:0.00}, health {2}/{3}{4}; camera {5}",
				control.horizPos, control.vertPos, control.health, control.maxhealth, control.isFrozen ? ", frozen" : "",
				GameObject.Find("Main Camera").transform.position));
		}
		if (GUI.drawn.Count > 0)
			lines.Add("gui: " + string.Join(" | ", GUI.drawn));
		IEnumerable<string> shown = Engine.objects.Where(go => go.renderer != null && go.renderer.enabled)
			.Select(go => go.name.Replace("(Clone)", ""));
		lines.Add("shown: " + Counted(shown));
		if (Engine.sounds.Count > 0)
			lines.Add("sounds: " + Counted(Engine.sounds));
		Engine.sounds.Clear();
		return string.Join("\n", lines);
	}

	// Each name once, in first-seen order, with "xN" where it comes N times.
	static string Counted(IEnumerable<string> names) {
		return string.Join(", ", names.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
	}
}
