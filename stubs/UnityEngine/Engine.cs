// Stand-in for the Unity engine (UnityEngine), which these machines lack: the scene and the frame loop,
// driven by the host (the example), and the engine's clocks and settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	// The host registers a builder under each level number.
	public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
	internal static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<GameObject> doomed = new List<GameObject>();
	internal static readonly List<(MonoBehaviour script, string method, double due)> timers = new List<(MonoBehaviour, string, double)>();
	internal static double now;
	internal static int? pending;
	static bool building;
	static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

	// Takes the object and its children out of the scene: a prefab, whose copies alone are live.
	public static void Prefab(GameObject prefab) {
		scene.Remove(prefab);
		foreach (var child in prefab.transform.children) Prefab(child.gameObject);
	}

	public static void LoadLevel(int level) {
		foreach (var g in scene) g.gone = true;
		scene.Clear();
		timers.Clear();
		Physics.contacts.Clear();
		GUI.shown.Clear();
		building = true;
		Levels[level]();
		building = false;
		Application.loadedLevel = level;
		foreach (var g in scene.ToList()) Wake(g);
	}

	// One frame of 1/50 s. False when a level is asked for that no builder makes: the host goes on from there.
	public static bool Frame() {
		Input.BeginFrame();
		now += Time.deltaTime;
		Each("Start", b => !b.started && b.enabled, b => b.started = true);
		if (Time.timeScale > 0) {
			Each("FixedUpdate");
			Safe(Physics.Step, "physics");
		}
		Each("Update");
		foreach (var t in timers.Where(t => t.due <= now + 1e-6).ToList()) {
			timers.Remove(t);
			if (t.script) Safe(() => Call(t.script, t.method, null), t.method);
		}
		Each("OnGUI");
		GUI.EndFrame();
		foreach (var g in doomed) {
			g.transform.parent = null;
			Remove(g);
		}
		doomed.Clear();
		Input.EndFrame();
		if (pending is int level) {
			pending = null;
			if (!Levels.ContainsKey(level)) return false;
			LoadLevel(level);
		}
		return true;
	}

	static void Each(string message, Func<MonoBehaviour, bool> when = null, Action<MonoBehaviour> before = null) {
		foreach (var b in scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			if (b && b.gameObject.activeInHierarchy && (when ?? (x => x.started && x.enabled))(b)) {
				before?.Invoke(b);
				Safe(() => Call(b, message, null), b.GetType().Name + "." + message);
			}
	}

	// A script's exception is logged and the frame goes on, as in the engine.
	internal static void Safe(Action action, string where) {
		try { action(); }
		catch (Exception e) { Console.Error.WriteLine($"{e.GetType().Name} in {where}: {e.Message}"); }
	}

	// Runs the method of that name, public or not, inherited or virtual; false when there is none.
	internal static bool Call(MonoBehaviour b, string name, object arg) {
		var key = (b.GetType(), name, arg != null);
		if (!methods.TryGetValue(key, out var m)) {
			for (var t = key.Item1; m == null && t != null; t = t.BaseType) {
				var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToList();
				m = found.FirstOrDefault(x => x.GetParameters().Length == (arg != null ? 1 : 0)) ?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			methods[key] = m;
		}
		m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
		return m != null;
	}

	// Awake, once, on the scripts of an object that is active, and of its children.
	internal static void Wake(GameObject g) {
		if (building || !g.activeInHierarchy) return;
		foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) {
			b.awoken = true;
			Safe(() => Call(b, "Awake", null), b.GetType().Name + ".Awake");
		}
		foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
	}

	static void Remove(GameObject g) {
		g.gone = true;
		scene.Remove(g);
		foreach (var child in g.transform.children) Remove(child.gameObject);
	}

	// Copies the whole tree with its components; references inside the tree point at the copies.
	internal static T Copy<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		var map = new Dictionary<Object, Object>();
		var root = Clone(original is Component c ? c.gameObject : original as GameObject, null, map);
		foreach (var copy in map.Values.OfType<Component>().Where(k => !(k is Transform)))
			for (var t = copy.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(copy) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(copy, mapped);
		root.transform.position = position;
		root.transform.rotation = rotation;
		Wake(root);
		return (T)map[original];
	}

	static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map) {
		var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
		map[g] = copy;
		map[g.transform] = copy.transform;
		copy.transform.parent = parent;
		copy.transform.localPosition = g.transform.localPosition;
		copy.transform.localRotation = g.transform.localRotation;
		foreach (var c in g.components.Skip(1)) {
			var k = copy.Attach((Component)c.Clone());
			if (k is MonoBehaviour b) b.awoken = b.started = false;
			map[c] = k;
		}
		foreach (var child in g.transform.children) Clone(child.gameObject, copy.transform, map);
		return copy;
	}
}

public static class Time {
	public static float timeScale = 1;
	public static float fixedDeltaTime => 0.02f;
	public static float deltaTime => 0.02f * timeScale;
	public static float time => (float)Engine.now;
}

public static class Screen {
	public static int width => 1000;
	public static int height => 500;
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	// Takes effect at the end of the frame.
	public static void LoadLevel(int index) => Engine.pending = index;
}

// Nothing in the project saves a setting, so every one reads as its default.
public static class PlayerPrefs {
	public static float GetFloat(string key, float defaultValue) => defaultValue;
}

}
