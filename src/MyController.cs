/*
 * Moves a rigidbody character in FixedUpdate. It eases the camera to camTargetHeight, pushes from
 * CFInput axes plus the public xPressed and zPressed values, jumps, leaves crouch, and damps
 * grounded sliding, with Left Shift trading Breath for less damping. MobileControls drives it
 * through those fields and Fire; Kill clears Active and stops all of it.
 */
using UnityEngine;

[System.Serializable]
public class MyController : MonoBehaviour {
	public TouchController ctrl;
	public float rotateSpeed = -10f;
	Rigidbody rb;
 	GameObject Obj;
	public float jumpStrength = 50;
	public float jumpHeight = 0.6f;
	public float walkStrength = 15;
	public bool Active = true;
	public GameObject cam;
	int activeObjectsMask = 256;
	public Collider coll;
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
	public bool ShootEveryOne = false;

	public Transform transf;
	public float Breath = 5;
	float MaxBreath;
	public float BreathStopped = 4;
	float BreathStoppedT;
	public AudioSource BreathSound;

	void Start () {
		rb = (Rigidbody) gameObject.GetComponent(typeof(Rigidbody));
		// Keeps the Inspector value of Breath as the refill ceiling.
		MaxBreath = Breath;
	}

	public virtual bool GetGround() {
		RaycastHit hit = new RaycastHit();
		// Probes a 3 by 3 grid spaced 0.4 around transf rather than this object's transform,
		// reaching jumpHeight and skipping layers in activeObjectsMask.
		for (int i=-1; i<=1; i++) {
			for (int j=-1; j<=1; j++) {
				var ray = new Ray((transf.position+(i*transf.forward+j*transf.right)*0.4f) , -transf.up);
				if (Physics.Raycast(ray, out hit , jumpHeight , ~activeObjectsMask)) {
					ground = true;
					return true;
				}
			}
		}
		ground = false;
		return false;
	}

	public virtual bool GetCeiling() {
		RaycastHit hit = new RaycastHit();
		for (int i=-1; i<=1; i++) {
			for (int j=-1; j<=1; j++) {
				// The ceiling grid uses this object's own transform, with 0.5 spacing and a fixed
				// 2.3 reach.
				var ray = new Ray((transform.position+(i*transform.forward+j*transform.right)*0.5f) , transform.up);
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

	public virtual void Fire(int id){
		if (Active) weapon.Fire(id);
	}

	void FixedUpdate () {
		if (Active){
		//control camera position
		if (cam!=null){
		if (cam.transform.localPosition.y > camTargetHeight+camSpeed) cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y-camSpeed,cam.transform.localPosition.z); 
		else if (cam.transform.localPosition.y < camTargetHeight-camSpeed) cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,cam.transform.localPosition.y+camSpeed,cam.transform.localPosition.z);
		else cam.transform.localPosition = new Vector3(cam.transform.localPosition.x,camTargetHeight,cam.transform.localPosition.z);
		}

		//move control
		Vector3 force=new Vector3(0,0,0);
		if (!useAIc) force = transform.right * CFInput.GetAxis("Horizontal") + transform.forward * CFInput.GetAxis("Vertical");
		force += transform.right * xPressed + transform.forward * zPressed;
		if (force != Vector3.zero && GetGround()) {
			float speed = force.magnitude;
			force.Normalize();
			// Magnitude is capped at 1, so axes (1,1) push with walkStrength rather than 1.41
			// times it.
			speed = Mathf.Min(1,speed);
			speed *= walkStrength;
			force*=speed;
		 	rb.AddForce(force, ForceMode.Acceleration);
		}
		
		//jumping
		if (!useAIc && CFInput.GetAxis("Jump")>0 || yPressed>0)
		if (GetGround()) rb.AddForce(jumpStrength * transform.up , ForceMode.Acceleration);
		
		//crouching
		if (!useAIc && CFInput.GetAxis("Jump") < 0 || yPressed<0)
		{
		}
		else if (crouch && !GetCeiling())
		{
			// Runs only when no crouch input is held; with nothing overhead it clears crouch,
			// pushes up and restores the camera height.
			crouch = false;
			if (GetGround()) rb.AddForce(jumpStrength * transform.up , ForceMode.Acceleration);
			camTargetHeight = 1.7f;
		}

		//slowing down
		if (rb.velocity != Vector3.zero && GetGround()) {
			var vel = rb.velocity;
			// Removes a tenth of the velocity per grounded step, skipping any axis gravity acts
			// on.
			vel = -0.1f * vel;
			if (Physics.gravity.x != 0) vel.x = 0;
			if (Physics.gravity.y != 0) vel.y = 0;
			if (Physics.gravity.z != 0) vel.z = 0;
		    
		// Breath drains or refills only inside this grounded, moving branch; sprinting drains it
		// by step time and halves the braking, so Breath 5 gives about five seconds of sprint.
		if (CFInput.GetKey(KeyCode.LeftShift) && !useAIc && Breath >= 0 && BreathStoppedT <= 0){
			Breath -= Time.fixedDeltaTime;
			vel *= 0.5f;
		}
		else{
			// A negative Breath means it ran out: the sound plays, and BreathStoppedT blocks
			// sprinting until it counts down past zero.
			if (Breath < 0){BreathSound.Play(); BreathStoppedT = BreathStopped;}
			if (Breath < MaxBreath) Breath += Time.fixedDeltaTime;
			if (BreathStoppedT >= 0) BreathStoppedT -= Time.fixedDeltaTime;
		}

		rb.AddForce(vel , ForceMode.VelocityChange);
		}

	}
	}

	void Update () {
	}

}
