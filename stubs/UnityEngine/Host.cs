// A plain stand-in for the Unity 4 engine (Unity can't run here): the frame, levels, time, input, logs, resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	internal static class Scene {
		internal class Invocation {
			public MonoBehaviour behaviour;
			public string method;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> dead = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool building;

		// Awake for every behaviour of an active object that hasn't had it yet
		internal static void Wake() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.awoken && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
		}

		internal static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject o in objects) {
				if (!o.inScene) continue;
				foreach (Component c in o.components) {
					if (c is MonoBehaviour) found.Add((MonoBehaviour)c);
				}
			}
			return found;
		}

		internal static void Kill(GameObject o) {
			if (o.destroyed) return;
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			foreach (Transform child in o.transform.children) Kill(child.gameObject);
			if (o.transform.parent != null && !o.transform.parent.destroyed) o.transform.parent.children.Remove(o.transform);
			objects.Remove(o);
		}
	}

	public static class Application {
		// the host's: the levels, built in code, by name
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName;
		static string levelToLoad;
		static bool inFrame;

		// at the end of the frame (at once outside of one)
		public static void LoadLevel(string name) {
			levelToLoad = name;
			if (!inFrame) Load();
		}

		static void Load() {
			foreach (GameObject o in Scene.objects.ToArray()) {
				if (o.inScene && !o.keptOnLoad) Scene.Kill(o);
			}
			loadedLevelName = levelToLoad;
			levelToLoad = null;
			Scene.building = true;
			levels[loadedLevelName]();
			Scene.building = false;
			Scene.Wake();
		}

		// the host's: a fresh start, every object gone and the time and the seed as at the start
		public static void Reset() {
			foreach (GameObject o in Scene.objects.ToArray()) Scene.Kill(o);
			Scene.dead.Clear();
			Scene.invokes.Clear();
			Time.frames = 0;
			Random.random = new System.Random(1);
			Input.keys.Clear();
			Input.axes.Clear();
			Input.EndFrame();
			loadedLevelName = levelToLoad = null;
		}

		// the host's: one frame
		public static void Frame() {
			// Each frame runs FixedUpdate once and OnGUI once here. Unity may run FixedUpdate zero
			// or several times a frame and calls OnGUI at least twice, for layout and repaint.
			inFrame = true;
			Time.frames++;
			Each("Start");
			Each("FixedUpdate");
			Physics2D.Step();
			Each("Update");
			foreach (Scene.Invocation i in Scene.invokes.ToArray()) {
				if (i.time > Time.time + 0.001f) continue;
				Scene.invokes.Remove(i);
				if (i.behaviour != null) i.behaviour.Call(i.method);
			}
			GUI.drawn.Clear();
			Each("OnGUI");
			foreach (GameObject o in Scene.dead) Scene.Kill(o);
			Scene.dead.Clear();
			Input.EndFrame();
			inFrame = false;
			if (levelToLoad != null) Load();
		}

		static void Each(string method) {
			foreach (MonoBehaviour b in Scene.Behaviours()) {
				if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
				if (method != "Start") {
					b.Call(method);
				} else if (!b.started) {
					b.started = true;
					b.Call(method);
				}
			}
		}
	}

	// one frame is 0.02 s of game time
	public static class Time {
		internal static int frames;

		public static float time { get { return frames * 0.02f; } }
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// This gives game time here; in Unity it is real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum KeyCode {
		None, Space, A, D, G, H, O, P, S, W, UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input {
		// the host's: what is held this frame, keys and the Input Manager's axes and buttons by name
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static Dictionary<string, float> lastAxes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) {
			return key != KeyCode.None && keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return GetKey(key) && !lastKeys.Contains(key);
		}

		public static float GetAxis(string name) {
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}

		public static bool GetButton(string name) {
			return GetAxis(name) != 0;
		}

		public static bool GetButtonDown(string name) {
			float last;
			lastAxes.TryGetValue(name, out last);
			return GetButton(name) && last == 0;
		}

		internal static void EndFrame() {
			lastKeys = new HashSet<KeyCode>(keys);
			lastAxes = new Dictionary<string, float>(axes);
		}
	}

	public static class Debug {
		public static void LogWarning(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Resources {
		// the WAV files under Resources/<path> of the output folder
		public static T[] LoadAll<T>(string path) where T : Object {
			List<T> found = new List<T>();
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder)) return found.ToArray();
			foreach (string file in Directory.GetFiles(folder, "*.wav")) {
				byte[] wav = File.ReadAllBytes(file);
				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileNameWithoutExtension(file);
				clip.length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28);
				found.Add((T)(Object)clip);
			}
			return found.ToArray();
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is a fixed 1280 by 720 here; in Unity these are the window's size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
