// Stand-in for the Unity engine's Standard Assets MouseLook: a behaviour that Kill turns off. The
// game's own look script, myMouseLook, derives from it.
using UnityEngine;

public class MouseLook : MonoBehaviour {}
