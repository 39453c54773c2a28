// Stand-in for the Unity engine (UnityEngine), which these machines lack: objects, components,
// transforms and scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object {
	internal bool gone;
	internal virtual bool Gone => gone;
	public virtual string name { get; set; }
	static bool Live(Object o) => !ReferenceEquals(o, null) && !o.Gone;
	// A destroyed object compares equal to null and tests false, as in the engine.
	public static bool operator ==(Object a, Object b) => Live(a) && Live(b) ? ReferenceEquals(a, b) : Live(a) == Live(b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => Live(o);
	public override bool Equals(object o) => ReferenceEquals(this, o);
	public override int GetHashCode() => base.GetHashCode();
	internal Object Clone() => (Object)MemberwiseClone();
	/// <summary>
	/// Only a GameObject is queued for removal here; a component or any other object passed in is
	/// ignored, unlike Unity, which destroys the component itself.
	/// </summary>
	public static void Destroy(Object obj) { if (obj is GameObject g) Engine.doomed.Add(g); }
	public static void DestroyObject(Object obj) => Destroy(obj);
	/// <summary>
	/// The copy keeps the original's name in this stub, while Unity appends "(Clone)" to it.
	/// </summary>
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, position, rotation);
}

public sealed class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	internal bool active = true;
	internal readonly List<Component> components = new List<Component>();
	public Transform transform { get; }
	public GameObject(string name = "GameObject") {
		this.name = name;
		transform = Attach(new Transform());
		Engine.scene.Add(this);
	}
	public bool activeSelf => active;
	public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) {
		active = value;
		Engine.Wake(this);
	}
	internal T Attach<T>(T c) where T : Component {
		c.gameObject = this;
		components.Add(c);
		return c;
	}
	public T AddComponent<T>() where T : Component, new() {
		var c = Attach(new T());
		Engine.Wake(this);
		return c;
	}
	public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
	// Calls the method on every script of the object; with no receiver and the default option the
	// engine logs an error and goes on.
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool received = false;
		foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(b, methodName, value);
		if (!received && options == SendMessageOptions.RequireReceiver) Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	internal override bool Gone => gone || gameObject.Gone;
}

public class Behaviour : Component {
	/// <summary>
	/// A plain field here: turning it off only stops Start, Update, FixedUpdate and OnGUI in the
	/// frame loop, unlike Unity, where changing it also calls OnEnable or OnDisable.
	/// </summary>
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;
	// Calls the method after that many seconds of scaled time.
	public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Engine.now + time));
}

public class Transform : Component {
	Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	// Keeps the world position and rotation, as in the engine.
	public Transform parent {
		get => parentTransform;
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = p;
			rotation = r;
		}
	}
	public Vector3 position {
		get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
	}
	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 right => rotation * Vector3.right;
	public Vector3 up => rotation * Vector3.up;
	public void DetachChildren() {
		foreach (var child in children.ToList()) child.parent = null;
	}
}

}
