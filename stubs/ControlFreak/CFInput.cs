// Stand-in for Control Freak, a touch-controls package for the Unity engine: with no touch controller
// feeding it, CFInput reads UnityEngine.Input, and that is all this stand-in does.
using UnityEngine;

public class TouchController : MonoBehaviour {}

public static class CFInput {
	public static float GetAxis(string axisName) => Input.GetAxis(axisName);
	public static bool GetKey(KeyCode key) => Input.GetKey(key);
}
