/*
 * Fires the Muzzles that add themselves to muzzles. Fire() plays the shot at 85% of the saved
 * soundVol, then fires every muzzle (fireMode 0) or the next in turn (1). Fire(id) fires one
 * muzzle; an invalid id fires nothing but still plays the sound.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Weapon : MonoBehaviour {
	public List<Muzzle> muzzles = new List<Muzzle>();
	public int fireMode = 1;
	int queueI;
	public AudioSource audioS;
	public float soundIn;

	void Start () {
		soundIn = PlayerPrefs.GetFloat("soundVol" , 0.7f);	
	}

	public virtual void Fire () {
		audioS.PlayOneShot(audioS.clip ,  soundIn*0.85f);
		switch (fireMode){
			case 0 :
				foreach (Muzzle m1 in muzzles) m1.Fire();
				break;
			
			case 1 :
				muzzles[queueI].Fire();
				queueI++;
				if (queueI >= muzzles.Count) queueI = 0;
				break;
		}
	}

	public virtual void Fire (int id) {
		audioS.PlayOneShot(audioS.clip ,  soundIn*0.85f);
		if (id >= 0 && id < muzzles.Count){
			muzzles[id].Fire();
		}
	}

	void Update () {
	}

}
