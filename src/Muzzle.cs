/*
 * Adds itself to its Weapon on Start. Each Fire plays a flash, raycasts with random spread, spawns
 * an impact, sends hit with random damage and pushes rigidbodies. The spread grows with each shot
 * and shrinks again in Update.
 */
using UnityEngine;

[System.Serializable]
public class Muzzle : MonoBehaviour {
	public ParticleSystem fire;
	public Animation lightA;
	public Transform impact;
	public Weapon weap;
	public float minRnd = 0.01f;
	public float maxRnd = 0.3f;
	public float rndPerShot = 0.1f;
	public float rndDropSpeed = 0.1f;
	public float randomize = 0.01f;
	public float minDmg = 30f;
	public float maxDmg = 50f;
	public int force = 20;

	void Start () {
		weap.muzzles.Add(this);
	}

	public virtual void Fire () {
		fire.Emit(3);
		lightA.Play("Flash");
		
		RaycastHit hit = new RaycastHit();
		// Each axis gets an offset in [-randomize, randomize], added to the forward direction.
		var rnd = new Vector3(2*randomize*Random.value-randomize , 2*randomize*Random.value-randomize , 2*randomize*Random.value-randomize);
		var ray = new Ray(transform.position , transform.forward + rnd);
		if (Physics.Raycast(ray, out hit , Mathf.Infinity )) {
			Instantiate(impact, hit.point, transform.rotation);
			var dmg = Random.Range(minDmg , maxDmg);
			hit.collider.gameObject.SendMessage("hit" , dmg, SendMessageOptions.DontRequireReceiver);
			if (hit.collider.attachedRigidbody != null && hit.collider.tag != "PointsBonus" && hit.collider.tag != "HealthBox" && hit.collider.tag != "ShieldBonus") hit.collider.attachedRigidbody.AddForce(transform.forward*force,ForceMode.Impulse);
		}
		// With defaults, one shot raises the spread from 0.01 to 0.11 (capped at maxRnd), and
		// Update brings it back to 0.01 in one second.
		randomize+=rndPerShot;
		if (randomize > maxRnd) randomize = maxRnd;
	}

	void Update () {
		if (randomize > minRnd){
			randomize -= rndDropSpeed*Time.deltaTime;
			if (randomize < minRnd) randomize = minRnd;
		}
	}

}
