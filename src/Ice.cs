/*
 * Switches the physic material of any collider entering this trigger to IceMat and clears it on
 * exit.
 */
using UnityEngine; 
 
public class Ice : MonoBehaviour { 
 
public PhysicMaterial IceMat; 
 
public void Start () { 
 
} 
	
public void Update () { 
 
} 
	
public void OnTriggerEnter(Collider other) { 
	 
	other.material = IceMat; 
	 
} 
	
public void OnTriggerExit(Collider other) { 
	 
	other.material = null; 
	 
} 
 
} 
