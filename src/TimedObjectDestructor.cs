/*
 * Destroys its GameObject timeOut seconds after Awake, first unparenting the children when
 * detachChildren is set so they survive.
 */
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour {
	public float timeOut = 1f;
	public bool detachChildren = false;

	public virtual void Awake () {
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow () {
		if (detachChildren) {
			transform.DetachChildren();
		}
		UnityEngine.Object.DestroyObject(gameObject);
	}

}
