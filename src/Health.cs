/*
 * Holds hit points and applies damage, slow regeneration and death. At zero it sends Kill to
 * itself and to its model, then marks itself Cold 4.5 seconds later; in game type 2 that ends the
 * run through BallsCollector.Win2.
 */
using UnityEngine; 
 
public class Health : MonoBehaviour { 
public float Value = 100; 
private float maxValue; 
public float minFallDamage = 10; 
public float fallDamage = 300; 
public MaskControl mask; 
private Rigidbody rb; 
  
public GameObject Model; 
 
  
 
public bool dead; 
public bool Cold; 
public Rigidbody rigid; 
public bool isPlayer; 
 
public AudioClip deathSound;  
public Light Lighter; 
 
public float soundIn; 
 
 
public void UpdateHealth (int h) {} 
 
public bool EverHit; 
 
public void Start() {
  EverHit = false; 
  
  // A non-player's health is scaled to between 45% and 115% of the set value. maxValue is read
  // afterwards, so regeneration stops at the scaled value.
  if (!isPlayer) Value*=Random.Range(0.45f, 1.15f); 
	soundIn = PlayerPrefs.GetFloat("soundVol", 0.7f);

	maxValue = Value; 
	rb = gameObject.GetComponent<Rigidbody>();
	if (isPlayer) UpdateHealth((int)Mathf.Floor(Value)); 
 
 
} 
 
public	void hit (float damage) {
	
	
	EverHit=true; 
	
	if ((Value > 0)) {
		
	Value -= damage; 
	
	if (mask!=null) {
		mask.showBlood(damage); 
	} 
	 
	if ((Value <= 0)&&(!dead)) {
	gameObject.SendMessage("Kill"); 
	Model. SendMessage("Kill"); 
		
		dead = true; 
		Invoke("MakeCold", 4.5f); 
 
		Lighter.enabled = false;  
		 
	} 
	
	 
	if (isPlayer) UpdateHealth((int)Mathf.Floor(Value)); 
 
} 
 
} 
 
public void MakeCold() { 
	Cold=true; 
	if (StaticParameters.GameType==2) BallsCollector.Instance.Win2(); 

} 
 
public void FixedUpdate() { 
 
 if (Value < maxValue) { 
 	if (Value > 0) Value+=0.1f; 
 	
 	// UpdateHealth is called only when the ones digit is 9, for example at 49.3, since the floor
 	// of 9.3 is 9.
 	if ((isPlayer)&&(Mathf.FloorToInt(Value%10)==9)) UpdateHealth((int)Mathf.Floor(Value)); 
 	 
 } else Value = maxValue; 
 
} 
} 
