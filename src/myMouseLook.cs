using UnityEngine;

/// <summary>
/// The player's look: turns by the drag of every touch but the joystick's finger, or by the mouse axes
/// when no finger is down; a frame after a control button press turns nothing.
/// </summary>
public class myMouseLook : MouseLook {
	/// <summary>
	/// Index of the touch holding the joystick; -1 means none.
	/// </summary>
	public int jsFinger = -1;
	/// <summary>
	/// True turns about the vertical axis (on the body), false about the horizontal one (on the camera).
	/// </summary>
	public bool vertical = true;
	public float touchSensitivity = 0.2f;
	public float mouseSensitivity = 5;
	public float minimumAngle = -60;
	public float maximumAngle = 60;
	float angle;
	bool skip;

	public void Clicked () {
		skip = true;
	}

	void Update () {
		Vector2 turn = Vector2.zero;
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) if (i != jsFinger) turn += Input.GetTouch(i).deltaPosition * touchSensitivity;
		}
		else turn = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) * mouseSensitivity;
		if (skip) {
			skip = false;
			return;
		}
		if (vertical) angle += turn.x;
		else angle = Mathf.Clamp(angle - turn.y, minimumAngle, maximumAngle);
		transform.localRotation = Quaternion.AngleAxis(angle, vertical ? Vector3.up : Vector3.right);
	}
}
