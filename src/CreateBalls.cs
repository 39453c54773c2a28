/*
 * Places each ball prefab at a random spawn point at start, with no two sharing a point, and
 * respawns single balls on request in game type 2.
 */
using UnityEngine; 
 
public class CreateBalls : MonoBehaviour { 
 
public Transform[] Spawns; 
public Transform[] Balls; 
public static CreateBalls Instance; 
private bool[] isSpawnUsed; 
 
 
public void Awake () { 
	Instance = this; 
} 
 
 
public void Start () { 
 
isSpawnUsed = new bool[Spawns.Length]; 
for (int i=0; i<Spawns.Length; i++ ) isSpawnUsed[i]=false; 
 
Spawn(); 
 
} 
	
public void Update () { 
 
} 
 
public void SpawnSingleBall(int Id) { 
	 
	// This ignores isSpawnUsed, so a respawned ball may share a point with another ball.
	int SpawnK = Random.Range(0, Spawns.Length); 
	
	Instantiate(Balls[Id], Spawns[SpawnK].position, Balls[Id].rotation); 
	
} 
 
public void Spawn() { 
	 
	for (int i =0; i<Balls.Length; i++) { 
		
	bool NotUsed = true; 
	// The loop retries random picks until it finds a free spawn, so it needs at least as many
	// spawns as balls to finish.
	while (NotUsed) { 
	int SpawnK = Random.Range(0, Spawns.Length); 
	
	if (isSpawnUsed[SpawnK]==false) { 
		 
	Instantiate(Balls[i], Spawns[SpawnK].position, Balls[i].rotation); 
		 
		isSpawnUsed[SpawnK]=true; 
		NotUsed = false; 
		} 
		} 
	} 
} 
 
} 
