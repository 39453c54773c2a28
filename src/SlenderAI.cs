/*
 * Steers the pursuer toward Target by writing input values into MyController on each physics step.
 * When near, it damages HP in proportion to closeness. It disables itself once far, unseen and out
 * of lifetime. TimeToLive is static and is refilled by Activate on each ball pickup.
 */
using UnityEngine; 
 
public class SlenderAI : MonoBehaviour { 
 
public Transform Target; 
public MyController Control; 
public Transform transf; 
private Quaternion qt; 
public float Damage = 1.0f; 
public Health HP; 
public float MoveSpeed = 30; 
private float CurrentSpeed; 
public float stayT; 
public Renderer Rend; 
public Rigidbody rigid; 
 
public AudioSource CreepySound; 
public float CreepySoundCoolDown = 30; 
private float CreepyT; 
 
private static float TimeToLive; 
 
public void Start () { 
	TimeToLive = 0; 
	transf = transform; 
} 
 
public static void Activate() { 
	// One ball gives 15 seconds and three give 25; at five the lifetime becomes infinite and the
	// check at the end of FixedUpdate keeps the pursuer active.
	TimeToLive = 10+BallsCollector.Instance.BallsNumber*5; 
	if (BallsCollector.Instance.BallsNumber==5) TimeToLive = Mathf.Infinity; 
} 
 
public bool CheckIfClose(Vector3 pos) { 
	 
	// Returns false when pos is nearer to Target than the pursuer currently is.
	if (Vector3.Distance(pos, Target.position)<Vector3.Distance(transf.position, Target.position)) {
		return false; 
	} 
 
	return true;  
	 
} 
 
public void FixedUpdate () { 
	 
	CurrentSpeed = MoveSpeed+3*BallsCollector.Instance.BallsNumber; 
	 
	Vector3 targetPos = new Vector3(Target.position.x, transf.position.y, Target.position.z); 
	 
	qt = Quaternion.LookRotation(targetPos - transf.position); 
	transf.rotation = Quaternion.Slerp(transf.rotation, qt, Time.fixedDeltaTime*6); 
	 
	if (stayT<=0) Control.zPressed = 1; else {Control.zPressed = 0; stayT-=Time.fixedDeltaTime;}
	
	if (TimeToLive>=0) TimeToLive-=Time.fixedDeltaTime; 
	// Damage falls with distance: with Damage 1 at 5 units, 0.2 is dealt each step.
	if (Vector3.Distance(transf.position, Target.position)<12.5f) HP.hit(Damage/Vector3.Distance(transf.position, Target.position)); 
	
	if (Rend.isVisible) { 
		Control.walkStrength = CurrentSpeed; 
		if (Vector3.Distance(transf.position, Target.position)<20) { 
			if (CreepyT <= 0) { 
				CreepyT = CreepySoundCoolDown; 
				CreepySound.Play(); 
			} 
		} 
		 
	} 	
	else Control.walkStrength = CurrentSpeed*.75f; 
	if (CreepyT >= 0) CreepyT-=Time.fixedDeltaTime; 
	
	
	// xPressed is set while the pursuer barely moves, stayT has run out and HP is not dead.
	if ((rigid.velocity.magnitude<1)&&(stayT<=0)&&(!HP.dead)) Control.xPressed = 1;
	else Control.xPressed = 0;	
	
	if ((Vector3.Distance(transf.position, Target.position)>42.5f)&&(!Rend.isVisible)&&(TimeToLive<=0)&&(TimeToLive!=Mathf.Infinity)) gameObject.SetActive(false); 
	
} 
} 
