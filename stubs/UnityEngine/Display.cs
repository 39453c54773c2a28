// Stand-in for the Unity engine (UnityEngine), which these machines lack: what a player would see or
// hear, as lines on standard output. It is no renderer: GUI calls print what they draw that they did not
// draw the frame before, sounds print their source's name.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public enum TextAnchor { UpperLeft, MiddleCenter }

public class GUIStyle {
	public int fontSize;
	public TextAnchor alignment;
}

public class GUISkin : Object {
	public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
}

public class Texture2D : Object {
	public Texture2D(int width, int height) {}
}

public static class GUI {
	static GUISkin current;
	static readonly GUISkin standard = new GUISkin();
	internal static HashSet<string> shown = new HashSet<string>();
	static readonly List<string> drawn = new List<string>();
	// Set to null, it gives back the default skin.
	public static GUISkin skin { get => current ?? standard; set => current = value; }
	public static Color color = Color.white;
	public static void Label(Rect position, string text) => drawn.Add($"Label \"{text}\" {position}");
	public static void Box(Rect position, string text) => drawn.Add($"Box \"{text}\" {position}");
	public static void DrawTexture(Rect position, Texture2D image) => drawn.Add($"Texture {image?.name} {position}");
	// True on the frame that mouse button 0 goes down inside it (GUI y counts down from the top).
	public static bool Button(Rect position, string text) {
		drawn.Add($"Button \"{text}\" {position}");
		return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}
	internal static void EndFrame() {
		foreach (var d in drawn) if (!shown.Contains(d)) Console.WriteLine("[gui] " + d);
		shown = new HashSet<string>(drawn);
		drawn.Clear();
	}
}

public class GUITexture : Behaviour {
	public Color color;
	public Rect pixelInset;
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float pitch = 1;
	public void Play() => Console.WriteLine($"[sound] {name}");
	public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"[sound] {name}");
}

public class Light : Behaviour {}

// There is no camera: the host sets isVisible.
public class Renderer : Component {
	public bool isVisible;
}

public class ParticleSystem : Component {
	public void Emit(int count) {}
}

public class Animation : Behaviour {
	public void Play(string animation) {}
}

// The engine's leaderboard and achievement calls, the plain stand-in of the sign-in service: each report is printed.
public static class Social {
	public static void ReportScore(long score, string board, Action<bool> callback) {
		Console.WriteLine($"[social] score {score} to {board}");
		callback(true);
	}
	public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
		Console.WriteLine($"[social] achievement {achievementID} {progress}");
		callback(true);
	}
}

}
