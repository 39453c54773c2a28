/*
 * While Active, each physics step slerps rotation a fixedDeltaTime fraction toward an up that
 * opposes gravity, or toward target when gravity is zero; rigidbody rotation stays frozen until
 * Kill clears Active.
 */
using UnityEngine;

[System.Serializable]
public class Stand : MonoBehaviour {
	public bool Active = true;
	Rigidbody rb;
	public Transform transf;
	public Vector3 target = Vector3.zero;

	void Start () {
		transf = transform;
		rb = (Rigidbody) gameObject.GetComponent(typeof(Rigidbody));
	}

	public virtual void Kill () {Active = false;}

	void FixedUpdate () {
		if (Active){
		var up = Vector3.zero;
		if (Physics.gravity != Vector3.zero) up = -Physics.gravity;
		else up = target;
		var upright = Quaternion.FromToRotation(Vector3.up , up);
		transf.rotation = Quaternion.Slerp(transf.rotation , upright,Time.fixedDeltaTime);
		}
		rb.freezeRotation = Active;
	}
}
