/*
 * On start, enables the touch joystick input and disables the mouse-driven joystick.
 */
using UnityEngine;

public class TouchEditorHandle : MonoBehaviour {

	public PlayerJoyStick PlayerJoyStick;
	public PlayerJoyStickMouse PlayerJoyStickMouse;

	public MouseLook MouseLookS;
	public MouseLooking MouseLookingScript;

	void Start () {
		Debug.Log("Android");
		PlayerJoyStick.enabled = true;
		PlayerJoyStickMouse.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
