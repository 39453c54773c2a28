// Stand-in for the Unity engine (UnityEngine), which these machines lack: input, fed by the host from
// text. One line holds for one frame, or for N frames when it starts with a number N. Its words:
// Name=value sets an axis (an underscore stands for a space), a KeyCode name is a key held, mouse0 or
// mouse1 a button held, mouse=x,y moves the pointer (pixels, y up; it stays where it is put), and each
// touch=x,y is a finger down, in order. What a line does not name is released.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

public enum KeyCode { LeftShift, Escape }

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch {
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

public static class Input {
	public static bool multiTouchEnabled;
	public static Vector3 mousePosition;
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
	static List<Vector2> fingers = new List<Vector2>(), fingersBefore = new List<Vector2>();
	static readonly List<Touch> touches = new List<Touch>();

	// Takes one line of input; returns how many frames it holds for.
	public static int Read(string line) {
		axes.Clear();
		held = new HashSet<string>();
		fingers = new List<Vector2>();
		int frames = 1;
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < words.Length; i++) {
			var pair = words[i].Split('=');
			if (pair.Length == 1) {
				if (i == 0 && int.TryParse(words[i], out var n)) frames = n;
				else held.Add(words[i]);
			}
			else if (pair[0] == "mouse") mousePosition = Point(pair[1]);
			else if (pair[0] == "touch") fingers.Add(Point(pair[1]));
			else axes[pair[0].Replace('_', ' ')] = float.Parse(pair[1], CultureInfo.InvariantCulture);
		}
		return frames;
	}

	static Vector2 Point(string text) {
		var xy = text.Split(',');
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}

	// A finger is Began on its first frame, then Moved or Stationary, and Ended on the first frame it is gone.
	internal static void BeginFrame() {
		touches.Clear();
		for (int i = 0; i < Math.Max(fingers.Count, fingersBefore.Count); i++) {
			bool down = i < fingers.Count, before = i < fingersBefore.Count;
			var delta = down && before ? fingers[i] - fingersBefore[i] : Vector2.zero;
			touches.Add(new Touch {
				position = down ? fingers[i] : fingersBefore[i],
				deltaPosition = delta,
				phase = !down ? TouchPhase.Ended : !before ? TouchPhase.Began : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved
			});
		}
	}

	internal static void EndFrame() {
		heldBefore = held;
		fingersBefore = fingers;
	}

	public static int touchCount => touches.Count;
	public static Touch GetTouch(int index) => touches[index];
	public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
	public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
	public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
	public static bool GetMouseButtonDown(int button) => held.Contains("mouse" + button) && !heldBefore.Contains("mouse" + button);
	public static bool GetMouseButtonUp(int button) => !held.Contains("mouse" + button) && heldBefore.Contains("mouse" + button);
}

}
