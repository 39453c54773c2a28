/*
 * Tracks which balls the player has collected, draws the HUD and the death and win screens, and
 * reports results to PlayManager. Collect drives play: it marks a ball, raises the count and wakes
 * the SlenderAI timer. In game type 1 six balls win; in type 2 balls respawn and the run ends only
 * when Health turns Cold and calls Win2.
 */
using UnityEngine; 
 
public class BallsCollector : MonoBehaviour { 
 
public Texture2D[] Balls; 
public Texture2D Black; 
private float size; 
public static BallsCollector Instance; 
public bool[] isCollected; 
public int BallsNumber; 
public GUISkin Skin; 
public Texture2D BG; 
 
public float btnWidth; 
public float btnHeight; 
 
public Health PH; 
 
public AudioSource HeartBeat; 
 
private float TimePlayed; 
 
public SlenderAI AI; 
 
public void Start () { 
		
	Time.timeScale = 1 ; 
	Instance= this; 
	BallsNumber = 0; 
	isCollected = new bool[Balls.Length]; 
	for (int i=0; i<Balls.Length; i++) isCollected[i]=false; 
	 
	TimePlayed = 0; 
	 
	PlayManager.Instance.ShowBanner(); 
	 
} 
 
public void Update () { 
 
	// Layout sizes are recomputed every frame so OnGUI follows the screen size; at 1000 px wide,
	// size is 65 and btnWidth is 100.
	size = Screen.width*0.065f; 
	btnHeight = Screen.height*.1f; 
	btnWidth = Screen.width*.1f; 
	
	if (Input.GetKey(KeyCode.Escape)) Application.LoadLevel(0); 
	 
	TimePlayed+=Time.deltaTime; 
 
} 
 
public void RestartLevel() { 
	 
	PlayManager.Instance.Restart(); 
 
} 
 
public void OnGUI() { 
 	// Health sets Cold 4.5 seconds after death, so the death screen replaces the HUD only after
 	// that delay.
 	if (PH.Cold) {
 		GUI.skin = Skin; 
		GUI.skin.label.fontSize = Mathf.FloorToInt(btnWidth*2); 
		GUI.Label(new Rect(0, btnHeight*1, Screen.width, btnHeight*3), "YOU DIED"); 
		GUI.skin.button.fontSize = Mathf.FloorToInt(btnWidth*1.25f); 
		
		if (GUI.Button(new Rect(0, btnHeight*6.5f, Screen.width, btnHeight*2), "Restart")) {
			Time.timeScale = 1; 
			RestartLevel(); 
		} 
 	} else { 
	if (StaticParameters.GameType==1) { 
	for (int i=0; i<Balls.Length; i++) { 
			// Slots sit 1.5 sizes apart after a margin of three sizes: with size 65, slot 0 starts
			// at x 195 and slot 1 at 292.5.
			Rect tempR = new Rect(size*3+size*(i*1.5f), size, size, size); 
			if (isCollected[i]) GUI.DrawTexture(tempR, Balls[i]); 
			else GUI.DrawTexture(tempR, Black); 
	} 
	} 
	 
	if (StaticParameters.GameType==2) { 
		GUI.skin = Skin; 
		GUI.skin.label.fontSize = Mathf.FloorToInt(btnWidth*.45f); 
		GUI.Label(new Rect(btnWidth*5.5f, 0, btnWidth*4, btnHeight*2), "Balls Collected: "+BallsNumber); 
	} 
	} 
	 
	// This is drawn after the HUD, so its full-screen background covers the slots once six balls
	// are in.
	if ((StaticParameters.GameType==1) && (BallsNumber>=6)) { 
		 
		GUI.skin = Skin; 
		GUI.skin.label.fontSize = Mathf.FloorToInt(btnWidth*1.25f); 
		GUI.skin.button.fontSize = Mathf.FloorToInt(btnWidth*1.25f); 
		 
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), BG); 
		
		GUI.Label(new Rect(0, btnHeight*0.5f, Screen.width, btnHeight*3), "You Win!"); 
		
		if (GUI.Button(new Rect(0, btnHeight*4.5f, Screen.width, btnHeight*2), "Restart")) {
			Time.timeScale = 1; 
			RestartLevel(); 
		} 
		 
	} 
	 
} 
 
public void Collect(int Index) { 
		isCollected[Index] = true; 
		BallsNumber+=1; 
		// The count is raised before Activate runs, so SlenderAI computes its lifetime from the
		// new total.
		if (BallsNumber>=5) HeartBeat.Play(); 
		SlenderAI.Activate(); 
		if ((StaticParameters.GameType==1) && (BallsNumber>=6)) { 
		Win(); 
		} 
		if (StaticParameters.GameType==2) { 
			CreateBalls.Instance.SpawnSingleBall(Index); 
			if (BallsNumber>=5) PlayManager.Instance.MoreThanFive(); 
		} 
} 
 
public void Win() { 
	
	// Elapsed time is sent in milliseconds; a time under 180000, which is three minutes, also
	// counts as a fast completion.
	int TimePlayedInt = Mathf.FloorToInt(TimePlayed*1000); 
	PlayManager.Instance.SendQuickestFinders(TimePlayedInt); 
	
	if (TimePlayedInt<180000) PlayManager.Instance.FastComplete(); 
	
	PlayManager.Instance.CompleteChallenge(); 
	
	if (PH.EverHit==false) PlayManager.Instance.CleanComplete(); 
	
	// A time scale of zero freezes physics and deltaTime-based timers, and the Restart button sets
	// it back to 1.
	Time.timeScale = 0; 
} 
 
public void Win2() { 
	
	PlayManager.Instance.SendBestFinders(BallsNumber); 
	
} 

} 
