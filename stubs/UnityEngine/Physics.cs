// Stand-in for the Unity engine (UnityEngine), which these machines lack: plain physics with boxes.
// Rigidbodies fall and move; a body's box is pushed out of boxes that have no Rigidbody; contacts and
// triggers send their messages. No rotation is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

public class PhysicMaterial : Object {
	public PhysicMaterial(string name) { this.name = name; }
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public float mass = 1;
	public bool freezeRotation, useGravity = true;
	internal Vector3 change;
	// Takes effect in the next physics step.
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
		change += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass
			: mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
			: mode == ForceMode.Impulse ? force / mass : force;
}

// An axis-aligned box (center, size) about its transform.
public class Collider : Component {
	public Vector3 center, size = new Vector3(1, 1, 1);
	public bool isTrigger;
	public PhysicMaterial material;
	public Rigidbody attachedRigidbody {
		get {
			for (var t = transform; t != null; t = t.parent) if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody r) return r;
			return null;
		}
	}
	internal Vector3 Min => transform.position + center - size / 2;
	internal Vector3 Max => transform.position + center + size / 2;
}

public class BoxCollider : Collider {}

/// <summary>
/// A MeshCollider here is the same axis-aligned box as every Collider, unlike Unity, where it takes
/// the shape of its mesh.
/// </summary>
public class MeshCollider : Collider {}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
	public Vector3 point;
	public float distance;
	public Collider collider;
}

public class Collision {
	public Collider collider;
}

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

	static List<Collider> Boxes() => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

	// The nearest non-trigger box in the mask; a ray that starts inside a box does not hit it.
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = -1) {
		hit = new RaycastHit { distance = Mathf.Infinity };
		foreach (var c in Boxes()) {
			// Triggers are always skipped in this stub, unlike Unity, where raycasts hit triggers
			// by default through Physics.queriesHitTriggers.
			if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) continue;
			Vector3 lo = c.Min, hi = c.Max;
			float near = 0, far = maxDistance;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				inside &= o > lo[i] && o < hi[i];
				if (Math.Abs(d) < 1e-9f) {
					if (o < lo[i] || o > hi[i]) far = -1;
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (!inside && near <= far && near < hit.distance) hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
		}
		return hit.collider != null;
	}

	static bool Overlap(Collider a, Collider b, float margin) {
		for (int i = 0; i < 3; i++) if (a.Min[i] >= b.Max[i] + margin || b.Min[i] >= a.Max[i] + margin) return false;
		return true;
	}

	internal static void Step() {
		float dt = Time.fixedDeltaTime;
		foreach (var g in Engine.scene.Where(g => g.activeInHierarchy).ToList())
			foreach (var rb in g.components.OfType<Rigidbody>()) {
				rb.velocity += rb.change + (rb.useGravity ? gravity * dt : Vector3.zero);
				rb.change = Vector3.zero;
				rb.transform.position += rb.velocity * dt;
			}
		var boxes = Boxes();
		var body = boxes.ToDictionary(c => c, c => c.attachedRigidbody);
		var statics = boxes.Where(s => !s.isTrigger && body[s] == null).ToList();
		foreach (var a in boxes.Where(a => !a.isTrigger && body[a] != null))
			foreach (var s in statics) PushOut(a, s, body[a]);
		var touching = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < boxes.Count; i++)
			for (int j = i + 1; j < boxes.Count; j++) {
				Collider a = boxes[i], b = boxes[j];
				if (body[a] == body[b] || !Overlap(a, b, 0.01f)) continue;
				touching.Add((a, b));
				if (contacts.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) Tell(a, b, "OnTriggerEnter", b, a);
				else Tell(a, b, "OnCollisionEnter", new Collision { collider = b }, new Collision { collider = a });
			}
		// Only OnCollisionEnter, OnTriggerEnter and OnTriggerExit are sent in this stub; Unity
		// also sends OnCollisionExit and the Stay messages.
		foreach (var (a, b) in contacts)
			if (!touching.Contains((a, b)) && a && b && (a.isTrigger || b.isTrigger)) Tell(a, b, "OnTriggerExit", b, a);
		contacts = touching;
	}

	static void Tell(Collider a, Collider b, string message, object toA, object toB) {
		Engine.Safe(() => a.gameObject.SendMessage(message, toA, SendMessageOptions.DontRequireReceiver), message);
		Engine.Safe(() => b.gameObject.SendMessage(message, toB, SendMessageOptions.DontRequireReceiver), message);
	}

	// Out along the shallowest axis; the body loses its velocity into the box.
	static void PushOut(Collider a, Collider s, Rigidbody rb) {
		if (!Overlap(a, s, 0)) return;
		int axis = 0;
		float move = float.MaxValue;
		for (int i = 0; i < 3; i++) {
			float up = s.Max[i] - a.Min[i], down = a.Max[i] - s.Min[i];
			if (up < Math.Abs(move)) { axis = i; move = up; }
			if (down < Math.Abs(move)) { axis = i; move = -down; }
		}
		var shift = Vector3.zero;
		shift[axis] = move;
		rb.transform.position += shift;
		if (rb.velocity[axis] * move < 0) rb.velocity[axis] = 0;
	}
}

}
