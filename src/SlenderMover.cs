/*
 * Places the pursuer at a random spawn and hides it at start. MoveToNearestSpawn later shows it
 * and may move it to the spawn nearest a given position.
 */
using UnityEngine; 
 
public class SlenderMover : MonoBehaviour { 
 
public Transform[] SlenderSpawns; 
public Transform SlenderMan; 
public static SlenderMover Instance; 
public SlenderAI AI; 
 
public void Awake () { 
	Instance = this; 
} 
 
 
public void Start () { 
 
	SlenderMan.gameObject.SetActive(false); 
	int spawnNum = Random.Range(0, SlenderSpawns.Length); 
	MoveSlender(SlenderSpawns[spawnNum].position); 
	 
 
} 
 
public void Update () { 
 
} 
 
public void MoveSlender(Vector3 pos) { 
	SlenderMan.position = pos; 
} 
 
public void MoveToNearestSpawn(Vector3 pos) { 
	SlenderMan.gameObject.SetActive(true); 
	// The search starts from spawn 0, so SlenderSpawns must hold at least one entry.
	float nearestDist = Vector3.Distance(SlenderSpawns[0].position, pos); 

	int nearestNum = 0; 
	for (int i=1; i<SlenderSpawns.Length; i++) { 
		float dist = Vector3.Distance(SlenderSpawns[i].position, pos); 
		if (dist<nearestDist) { 
			nearestNum = i; 
			nearestDist = dist; 
		} 
	} 
	
	// The pursuer moves only when that spawn is strictly nearer the target than it already is, as
	// decided by SlenderAI.CheckIfClose.
	if (!AI.CheckIfClose(SlenderSpawns[nearestNum].position)) MoveSlender(SlenderSpawns[nearestNum].position); 

} 
} 
