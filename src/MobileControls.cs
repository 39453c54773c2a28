/*
 * Turns on-screen touch or mouse input into control of a MyController. Each Update lays out
 * joystick and button rects in tenths of the screen, then writes xPressed, zPressed and yPressed
 * on the controller and calls Fire(1) for the second button. OnGUI draws those rects, so it relies
 * on Update having sized them. jsFinger, the index of the touch holding the joystick, is copied
 * into every myMouseLook each frame, and any button press calls their Clicked.
 */
using UnityEngine;

[System.Serializable]
public class MobileControls : MonoBehaviour {
	
	private float btnHeight, btnWidth;
	private Rect js; 
	private Rect jsHandle;
	private Rect shoot1;
	private Rect shoot2;
	private Rect jump;
	private Rect crouch;
	private int jsFinger = -1;
	private Vector2 jsDrag = Vector2.zero;
	private Vector2 jsIn = Vector2.zero;

 	public Texture2D joystickBackground;
 	public Texture2D joystickHandle;

	public MyController c;
	public myMouseLook[] mouseLooks;
	public bool enableCrouch=true;
	public bool enableSecond=true;
 	public GUISkin skin;
	public bool UseMouse;

	private Vector2 oldMouse;
	public virtual void Start () {
		Input.multiTouchEnabled = true;
		if (!UseMouse)
		c.useMobileControls = true;
	}

	public virtual void OnGUI() {
		GUI.skin = skin;
		GUI.DrawTexture(js, joystickBackground);
		GUI.DrawTexture(jsHandle, joystickHandle);
		GUI.skin.box.fontSize = (int)(btnWidth*0.7f);
		GUI.skin.box.alignment = TextAnchor.MiddleCenter;
		GUI.color = new Color(1,1,1,0.7f);
		if (enableSecond)
		GUI.Box(shoot2,"2");
		GUI.Box(jump,"Jump");
		if (enableCrouch)
		GUI.Box(crouch,"Ctrl");
		GUI.skin.box.alignment = TextAnchor.UpperLeft;
		GUI.color = Color.white;
	}
	
	public virtual void Update() {
		var clicked = false;
		// Screen sizes are ints, so this divides as integers before becoming a float: a height of
		// 1085 gives 108.
		btnHeight = Screen.height/10;
		btnWidth = Screen.width/10;
		
		js = new Rect(btnWidth*0.75f+btnHeight , btnHeight*7 , btnHeight*4 , btnHeight*2.5f);
		jsHandle = new Rect(btnWidth*0.75f+btnHeight*1.5f+jsDrag.x*btnHeight , btnHeight*6.5f+btnHeight*0.25f+jsDrag.y*btnHeight*0.5f , btnHeight*3 , btnHeight*3);
		if (enableSecond){
			shoot1 = new Rect(btnWidth*7 , btnHeight*7 , btnHeight , btnHeight);
			shoot2 = new Rect(btnWidth*8.5f , btnHeight*7 , btnHeight , btnHeight);
		}
		else {
			shoot1 = new Rect(btnWidth*7 , btnHeight*6 , btnHeight*3 , btnHeight*2);
		}
		jump = new Rect(btnWidth*7 , btnHeight*7.75f , btnHeight*3 , btnHeight*2);
		crouch = new Rect(btnWidth*5.5f , btnHeight*9 , btnHeight , btnHeight);
		for (int i =0; i < mouseLooks.Length; i++) mouseLooks[i].jsFinger = jsFinger;
		var buttonClicked = false;
		if (Input.touchCount > 0 || UseMouse)
		{
			int touchC;
			if (UseMouse) touchC = 1; else touchC = Input.touchCount;
		    for (var i = 0; i < touchC; i++) {
		    	Vector2 pos = new Vector2();
				if (UseMouse) pos = Input.mousePosition; else pos = Input.GetTouch(i).position;
				// Input positions start at the bottom-left while GUI rects start at the top-left,
				// so y is flipped before the Contains tests.
				pos.y = Screen.height-pos.y;
		        if ((!UseMouse && Input.GetTouch(i).phase == TouchPhase.Began) || (UseMouse && Input.GetMouseButtonDown(0))) 
		        	if (shoot2.Contains(pos) && enableSecond){
		        		clicked = true;
		        		c.Fire(1);
		        	}
		        if ((!UseMouse && Input.GetTouch(i).phase == TouchPhase.Canceled) || (!UseMouse && Input.GetTouch(i).phase == TouchPhase.Ended) || (UseMouse && Input.GetMouseButtonUp(0))){
		        	// Releasing the joystick touch, or the mouse, resets the stick and stops
		        	// movement; when an earlier touch ends instead, jsFinger drops by one to
		        	// follow the shifted index of the joystick touch.
		        	if (jsFinger==i || UseMouse){
		        		jsFinger = -1;
		        		jsDrag = Vector2.zero;
		        		jsIn = Vector2.zero;
		        		c.xPressed = 0;
		        		c.zPressed = 0;
		        		if (UseMouse) c.yPressed = 0;
		        	}
		        	else if (i<jsFinger) jsFinger --;
		        }
		   	if ((!UseMouse && (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary))||(UseMouse && Input.GetMouseButton(0))){
		   		
		   		// An unowned joystick is claimed by the first moving or held touch inside its
		   		// rect.
		   		if (js.Contains (pos) && jsFinger==-1){
		   			jsFinger = i;
		   		}
		   		if (jsFinger==i || UseMouse){
		   			if (!UseMouse) jsIn += Input.GetTouch(i).deltaPosition;
		   			else {
		   			// A press starts the drag where the pointer is.
		   			if (Input.GetMouseButtonDown(0)) oldMouse = Input.mousePosition;
		   			jsIn += new Vector2(Input.mousePosition.x - oldMouse.x ,Input.mousePosition.y - oldMouse.y);
		   			oldMouse = Input.mousePosition;
		   			}
		   			// Drag is scaled by half a button height across and a quarter of one
		   			// vertically, clamped to -1..1, then truncated to int, so only full deflection
		   			// moves: at btnHeight 108, 30 px right gives 0.56 and xPressed 0, while 54 px
		   			// gives 1.
		   			jsDrag = new Vector2(Mathf.Clamp(jsIn.x/(btnHeight*0.5f),-1,1),-Mathf.Clamp(jsIn.y/(btnHeight*0.25f),-1,1));
		   			c.xPressed = (int)jsDrag.x;
		   			c.zPressed = (int)-jsDrag.y;
		   		}
		   		
		   		// buttonClicked lasts the whole frame, so a later touch elsewhere can't clear the
		   		// yPressed set by an earlier touch on crouch or jump.
		   		if (crouch.Contains(pos) && enableCrouch){
		   			clicked = true;
		   			c.yPressed = -1;
		   			buttonClicked = true;
		   		}
		   		else if (jump.Contains (pos) ){
		   			clicked = true;
		   			c.yPressed = 1;
		   			buttonClicked = true;
		   		}
		   		else if (!buttonClicked) c.yPressed = 0;
		   	}

		    }
		}
		else {
			c.xPressed = 0;
			c.yPressed = 0;
			c.zPressed = 0;
		}
		
		
		if (clicked)
		for (var i =0; i < mouseLooks.Length; i++) mouseLooks[i].Clicked();
		
	}
}
