// Stand-in of the engine for running the game here: the scene, the frame loop and the engine's
// clocks, keys and levels. It is not the engine's API; the start and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>The scenes that LoadLevel builds, by name.</summary>
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		/// <summary>The frame loop's rate; one physics step and one stretch of the DSP clock a frame.</summary>
		public const int framesPerSecond = 60;
		internal static string nextLevel;
		public static bool quit;
		internal static double dspTime;
		internal static int frameCount;

		/// <summary>Every object, in hierarchy order: each one before its children.</summary>
		public static List<GameObject> All() {
			var all = new List<GameObject>();
			foreach (var t in roots) Walk(t, all);
			return all;
		}

		static void Walk(Transform t, List<GameObject> all) {
			all.Add(t.gameObject);
			foreach (var child in t.children) Walk(child, all);
		}

		/// <summary>Removes every object and builds the named scene.</summary>
		public static void Load(string name) {
			nextLevel = null;
			foreach (var t in roots.ToArray()) Remove(t);
			levels[name]();
		}

		/// <summary>One frame: Start, then FixedUpdate and a physics step unless time stands still, then Update.</summary>
		public static void Frame() {
			var behaviours = All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			if (Time.timeScale > 0) {
				foreach (var b in behaviours) if (b.started && Live(b)) Send(b, "FixedUpdate");
				Physics2D.Step(1f / framesPerSecond);
			}
			foreach (var b in behaviours) if (b.started && Live(b)) Send(b, "Update");
			// A sound scheduled within this frame's stretch of the DSP clock starts now.
			foreach (var s in All().SelectMany(g => g.components.OfType<AudioSource>()))
				if (s.playAt >= 0 && s.playAt < dspTime + 1.0 / framesPerSecond) s.Play();
			foreach (var g in destroyed) if (!g.destroyed) Remove(g.transform);
			destroyed.Clear();
			if (nextLevel != null) Load(nextLevel);
			Input.down.Clear();
			dspTime += 1.0 / framesPerSecond;
			frameCount++;
		}

		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		/// <summary>Calls the behaviour's method of that name, if it has one.</summary>
		internal static void Send(MonoBehaviour target, string message, object argument = null) {
			var key = (target.GetType(), message);
			if (!methods.TryGetValue(key, out var method)) methods[key] = method = key.Item1.GetMethod(message);
			method?.Invoke(target, argument == null ? null : new[] { argument });
		}

		static void Remove(Transform t) {
			t.Siblings().Remove(t);
			Mark(t);
		}

		static void Mark(Transform t) {
			t.gameObject.destroyed = t.destroyed = true;
			foreach (var c in t.gameObject.components) c.destroyed = true;
			foreach (var child in t.children) Mark(child);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime => timeScale / Engine.framesPerSecond;
	}

	/// <summary>The keys and buttons pressed for this frame; the start fills them.</summary>
	public static class Input {
		public static readonly HashSet<string> down = new HashSet<string>();
		public static bool GetKeyDown(string key) => down.Contains(key);
		public static bool GetButtonDown(string button) => down.Contains(button);
	}

	public static class Application {
		public static void Quit() => Engine.quit = true;
		public static void LoadLevel(string name) => Engine.nextLevel = name;
	}

	public static class AudioSettings {
		public static double dspTime => Engine.dspTime;
	}
}
