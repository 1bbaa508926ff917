// Stand-in for the Unity engine: the host that builds a level's objects and runs their scripts one
// fixed step at a time, with the engine services that the scripts call (levels, time, input, saved
// keys, GUI, physics, random numbers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static string[] levels = new string[0];
		// Makes the named level's objects; objects it hands to Prefab stay out of the scene.
		public static Action<string> builder;
		public static int steps;
		// The names of the clips played since the host last cleared it.
		public static List<string> sounds = new List<string>();
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static int nextLevel = -1;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static List<GameObject> objects { get { return new List<GameObject>(scene); } }

		public static string levelName { get { return levels[Application.loadedLevel]; } }

		// Starts the first level.
		public static void Run(string[] levelNames, Action<string> levelBuilder) {
			levels = levelNames;
			builder = levelBuilder;
			steps = 0;
			Load(0);
		}

		public static void Prefab(GameObject go) {
			scene.Remove(go);
			foreach (Transform child in go.transform)
				Prefab(child.gameObject);
		}

		static void Load(int index) {
			foreach (GameObject go in scene)
				go.destroyed = true;
			scene.Clear();
			doomed.Clear();
			nextLevel = -1;
			Application.loadedLevel = index;
			builder(levels[index]);
			foreach (GameObject go in scene.ToArray())
				Call(go, "Awake");
		}

		internal static void Awake(GameObject go) {
			Call(go, "Awake");
			foreach (Transform child in go.transform)
				Awake(child.gameObject);
		}

		public static void Step() {
			Each("FixedUpdate");
			Triggers();
			// FixedUpdate runs exactly once before each Update here, whereas Unity runs it zero or
			// more times per frame depending on elapsed time.
			Each("Update");
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			GUI.pressed = null;
			foreach (GameObject go in doomed)
				Remove(go);
			doomed.Clear();
			steps++;
			if (nextLevel >= 0)
				Load(nextLevel);
		}

		static void Remove(GameObject go) {
			if (go.destroyed)
				return;
			go.destroyed = true;
			scene.Remove(go);
			Transform parent = go.transform.parent;
			if (!ReferenceEquals(parent, null))
				parent.children.Remove(go.transform);
			foreach (Transform child in go.transform)
				Remove(child.gameObject);
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
						scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		// Starts the scripts that have not started yet, then calls the method on every started one.
		static void Each(string method) {
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour script in scripts) {
				if (!script.started) {
					script.started = true;
					Invoke(script, "Start");
				}
			}
			foreach (MonoBehaviour script in scripts)
				Invoke(script, method);
		}

		static void Call(GameObject go, string method, params object[] args) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour)
					Invoke(c, method, args);
		}

		// An exception in a script is written out and the step goes on, as in the engine.
		static void Invoke(Component script, string method, params object[] args) {
			string key = script.GetType().FullName + "." + method;
			MethodInfo info;
			if (!methods.TryGetValue(key, out info))
				methods[key] = info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				return;
			try {
				info.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static List<BoxCollider> Boxes() {
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in scene) {
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (!ReferenceEquals(box, null))
					boxes.Add(box);
			}
			return boxes;
		}

		// OnTriggerStay goes to both objects wherever two boxes overlap and one is a trigger.
		static void Triggers() {
			List<BoxCollider> boxes = Boxes();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && Overlap(a, b)) {
						// Only OnTriggerStay is sent. OnTriggerEnter and OnTriggerExit never come,
						// unlike Unity.
						Call(a.gameObject, "OnTriggerStay", b);
						Call(b.gameObject, "OnTriggerStay", a);
					}
				}
			}
		}

		static bool Overlap(BoxCollider a, BoxCollider b) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		// The level changes at the end of the step.
		public static void LoadLevel(int index) {
			Engine.nextLevel = index;
		}

		public static void LoadLevel(string name) {
			int index = Array.IndexOf(Engine.levels, name);
			if (index < 0)
				Console.Error.WriteLine("Level '" + name + "' couldn't be loaded");
			else
				Engine.nextLevel = index;
		}
	}

	public static class Time {
		/// <summary>
		/// Each step counts as 0.02 seconds, so after 50 steps the time is 1.0, whatever real time
		/// has passed; Unity follows the actual frame times.
		/// </summary>
		public static float time { get { return Engine.steps * 0.02f; } }
	}

	// Holds what the host set for this step.
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		public static bool GetButton(string buttonName) {
			return buttons.Contains(buttonName);
		}
	}

	// Saved keys, kept in a file so that they outlive the run.
	public static class PlayerPrefs {
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity-stand-in", "playerprefs.txt");
		static Dictionary<string, string> values;

		public static string file {
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}

		static void Set(string key, string value) {
			if (value == null)
				Values().Remove(key);
			else
				Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values())
				lines.Add(pair.Key + "\t" + pair.Value);
			// Every set or delete rewrites the whole file, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quit.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, lines);
		}

		public static string GetString(string key) {
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue) {
			string value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key) {
			return GetFloat(key, 0);
		}

		public static float GetFloat(string key, float defaultValue) {
			float value;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			Set(key, value);
		}

		public static void SetInt(string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void DeleteKey(string key) {
			Set(key, null);
		}
	}

	// Keeps what was drawn in the step for the host to print; a button is pressed when the host
	// names its text.
	public static class GUI {
		public static Color color = Color.white;
		public static string pressed;
		public static List<string> drawn = new List<string>();

		public static void Label(Rect position, string text) {
			drawn.Add(text);
		}

		public static bool Button(Rect position, string text) {
			drawn.Add("[" + text + "]");
			return text == pressed;
		}

		public static void DrawTexture(Rect position, Texture2D image) {
			float alpha = Math.Clamp(color.a, 0f, 1f);
			drawn.Add(image.name + (alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", alpha) : ""));
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 800 by 600, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}

		// The upper bound is left out.
		public static int Range(int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}
	}

	public static class Debug {
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) {
		}
	}

	public static class Physics {
		// The nearest box on a layer in the mask along the ray; a box that the ray starts inside is
		// skipped.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			if (ray.direction.magnitude == 0)
				return false;
			bool found = false;
			foreach (BoxCollider box in Engine.Boxes()) {
				if ((layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				float t;
				if (Enter(ray, box.min, box.max, out t) && t <= maxDistance && (!found || t < hitInfo.distance)) {
					found = true;
					hitInfo.distance = t;
					hitInfo.point = ray.origin + ray.direction * t;
					hitInfo.collider = box;
				}
			}
			return found;
		}

		static bool Enter(Ray ray, Vector3 min, Vector3 max, out float enter) {
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			bool inside = true;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				inside &= o[i] > lo[i] && o[i] < hi[i];
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						enter = 0;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			enter = near;
			return !inside && near <= far && near >= 0;
		}
	}
}
