/*
 * Drives a rigidbody character. Update fires the weapon on mouse buttons, and FixedUpdate eases
 * the camera height, pushes the body from input axes plus the public xPressed and zPressed values,
 * jumps, leaves crouch and damps sliding. Movement, jumping and damping act only while GetGround
 * finds floor. Kill clears Active, after which both update methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class EnemyController : MonoBehaviour {
	public float rotateSpeed = -10f;
	Rigidbody rb;
 	GameObject Obj;
	public float jumpStrength = 50;
	public float jumpHeight = 0.6f;
	public float walkStrength = 15;
	public bool Active = true;
	public GameObject cam;
	/// <summary>
	/// Each raycast inverts this mask, so the ground and ceiling probes skip the layers set in it.
	/// </summary>
	int activeObjectsMask = 256;
	public MeshCollider coll;
	public bool crouch;
	public float camTargetHeight = 1.7f;
	public float camSpeed = 1.7f;
	public bool ground;
	public int zPressed = 0;
	public int yPressed = 0;
	public int xPressed = 0;
	public Weapon weapon;
	public bool useMobileControls;
	public bool useAIc;

 	void Start () {
		rb= (Rigidbody) gameObject.GetComponent(typeof(Rigidbody));
		coll=(MeshCollider) gameObject.GetComponent(typeof(MeshCollider));
	}

	public virtual bool GetGround() {
		RaycastHit hit = new RaycastHit();
		// Casts a 5 by 5 grid of rays 0.25 apart, reaching half a unit each way along forward and
		// right; the first hit within jumpHeight sets ground and returns.
		for (int i=-2; i<=2; i++) {
			for (int j=-2; j<=2; j++) {
				var ray = new Ray((transform.position+(i*transform.forward+j*transform.right)*0.25f) , -transform.up);
				if (Physics.Raycast(ray, out hit , jumpHeight , ~activeObjectsMask)) {
					ground = true;
					return true;
				}
			}
		}
		ground = false;
		return false;
	}

	/// <summary>
	/// Uses the same grid as GetGround, cast upward with a fixed 2.3 reach; it leaves ground
	/// untouched.
	/// </summary>
	public virtual bool GetCeiling() {
		RaycastHit hit = new RaycastHit();
		for (int i=-2; i<=2; i++) {
			for (int j=-2; j<=2; j++) {
				var ray = new Ray((transform.position+(i*transform.forward+j*transform.right)*0.25f) , transform.up);
				if (Physics.Raycast(ray, out hit , 2.3f , ~activeObjectsMask)) {
					return true;
				}
			}
		}
		return false;
	}

	public virtual void Kill () {
		Active=false;
		MouseLook look= (MouseLook) gameObject.GetComponent(typeof(MouseLook));
		if (look != null) look.enabled = false;
	}

	void Update () {
		if (Active){
			if (!useMobileControls){
			if (!useAIc){
				if (Input.GetMouseButtonDown(0)) Fire(0);
				if (Input.GetMouseButtonDown(1)) Fire(1);
			}
			}
	    	}
	}

	public virtual void Fire(int id){
		if (Active) weapon.Fire(id);
	}

	void FixedUpdate () {
		if (Active){
		//control camera position
		if (cam!=null){
		// Moves the camera camSpeed per physics step toward camTargetHeight and snaps once within
		// camSpeed: with defaults, a camera at 5 goes to 3.3 and then snaps to 1.7.
		if (cam.transform.localPosition.y > camTargetHeight+camSpeed) cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y-camSpeed,cam.transform.localPosition.z); 
		else if (cam.transform.localPosition.y < camTargetHeight-camSpeed) cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y+camSpeed,cam.transform.localPosition.z);
		else cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,camTargetHeight,cam.transform.localPosition.z);
		}

		//move control
		Vector3 force=new Vector3(0,0,0);
		if (!useAIc) force = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
		force += transform.right * xPressed + transform.forward * zPressed;
		if (force != Vector3.zero && GetGround()) {
			float speed = force.magnitude;
			force.Normalize();
			// Capping the magnitude at 1 stops diagonal input from moving faster: axes (1,1) give
			// 1.41, which is capped to 1 and then scaled by walkStrength 15.
			speed = Mathf.Min(1,speed);
			speed *= walkStrength;
			force*=speed;
		 	rb.AddForce(force, ForceMode.Acceleration);
		}
		
		//jumping
		if (!useAIc && Input.GetAxis("Jump")>0 || yPressed>0)
		if (GetGround()) rb.AddForce(jumpStrength * transform.up , ForceMode.Acceleration);
		
		//crouching
		if (!useAIc && Input.GetAxis("Jump") < 0 || yPressed<0)
		{
		}
		else if (crouch && !GetCeiling())
		{
			// Reached only when no crouch input is held; with nothing overhead it clears crouch,
			// gives an upward push and restores the default camera height.
			crouch = false;
			if (GetGround()) rb.AddForce(jumpStrength * transform.up , ForceMode.Acceleration);
			camTargetHeight = 1.7f;
		}

		//slowing down
		if (rb && rb.velocity != Vector3.zero && GetGround()) {
			var vel = rb.velocity;
			// Each grounded step removes a tenth of the velocity, except on axes where gravity
			// acts, so falling isn't braked: gravity (0,-9.81,0) and velocity (4,-2,0) give a
			// change of (-0.4,0,0).
			vel = -0.1f * vel;
			if (Physics.gravity.x != 0) vel.x = 0;
			if (Physics.gravity.y != 0) vel.y = 0;
			if (Physics.gravity.z != 0) vel.z = 0;
		    	rb.AddForce(vel, ForceMode.VelocityChange);
		}

	}
	}

}
