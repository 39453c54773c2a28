/*
 * Shows damage as a full-screen blood overlay whose alpha fades over time, and lowers Music pitch
 * as the overlay thickens, to 0.5 at full alpha.
 */
using UnityEngine;

[System.Serializable]
public class MaskControl : MonoBehaviour {
	public GUITexture bloodMask;
	public float bloodFadeSpeed = 10;
	public float maxHealth= 100;
	public AudioSource Music;

	public virtual void Start () {}

	public virtual void showBlood (float damage) {
		float dmg = damage;
		if (dmg >100) dmg =100;
		Color col = bloodMask.color;
		// Damage is capped at 100 and adds damage/(2*maxHealth) to alpha: 40 damage at maxHealth
		// 100 adds 0.2.
		col.a = bloodMask.color.a +  dmg/(2*maxHealth);
		bloodMask.color = col;
		if (bloodMask.color.a > 1) {
			col = bloodMask.color;
			col.a = 1;
			bloodMask.color = col;
		}
		Music.pitch = 1-bloodMask.color.a*0.5f;

	}

	void FixedUpdate () {
		// Resized each step so the overlay stays centred and fills the screen.
		bloodMask.pixelInset = new Rect(-Screen.width/2,-Screen.height/2 , Screen.width , Screen.height);
		if (bloodMask.color.a > 0) {
			Color col = bloodMask.color;
			// bloodFadeSpeed is in alpha per second.
			col.a = bloodMask.color.a - bloodFadeSpeed*Time.fixedDeltaTime;
			bloodMask.color = col;
		}
		if (bloodMask.color.a < 0) {
			Color col = bloodMask.color;
			col.a = 0;
			bloodMask.color = col;
		}
		Music.pitch = 1-bloodMask.color.a*0.5f;

	}

}
