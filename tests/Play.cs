using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's levels on the engine stand-in, keeping the saved keys in a file of the
/// tests' own.
/// </summary>
static class Play {

	/// <summary>
	/// Starts the game and loads the level, after saving the keys given as name, value pairs.
	/// </summary>
	public static void Level(string level, params object[] saved) {
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "platform-tests-prefs.txt");
		File.Delete(PlayerPrefs.file);
		for (int i = 0; i < saved.Length; i += 2) {
			string key = (string)saved[i];
			if (saved[i + 1] is int)
				PlayerPrefs.SetInt(key, (int)saved[i + 1]);
			else if (saved[i + 1] is float)
				PlayerPrefs.SetFloat(key, (float)saved[i + 1]);
			else
				PlayerPrefs.SetString(key, (string)saved[i + 1]);
		}
		Engine.Run(Levels.names, Levels.Build);
		if (level != "Splash") {
			Application.LoadLevel(level);
			Engine.Step();
		}
		Engine.sounds.Clear();
	}

	public static void Keys(int steps, params string[] keys) {
		Assert.True(Program.Play(new[] { steps.ToString() }.Concat(keys).ToArray()));
	}

	/// <summary>
	/// Holds jump for the steps and gives the highest the player got.
	/// </summary>
	public static float Top(int steps) {
		float top = 0;
		for (int i = 0; i < steps; i++) {
			Keys(1, "jump");
			top = System.Math.Max(top, Player.vertPos);
		}
		return top;
	}

	public static void Click(string text) {
		Assert.True(Program.Play(("click " + text).Split(' ')));
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	public static PlayerControl Player {
		get { return Find("Player").GetComponent<PlayerControl>(); }
	}

	public static int Count(string name) {
		return Engine.objects.Count(go => go.name == name);
	}

	public static int Sounds(string name) {
		return Engine.sounds.Count(s => s == name);
	}

	const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	public static object Get(object script, string field) {
		return script.GetType().GetField(field, Private).GetValue(script);
	}

	public static void Set(object script, string field, object value) {
		script.GetType().GetField(field, Private).SetValue(script, value);
	}

	public static void Call(object script, string method, params object[] args) {
		script.GetType().GetMethod(method, Private).Invoke(script, args);
	}
}
