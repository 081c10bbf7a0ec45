/*
 * Turns its object every frame to face the player camera, so it stays facing the viewer as the
 * camera moves.
 */
using UnityEngine;

public class lookAtCamera : MonoBehaviour {
	public Camera PlayerCamera;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	gameObject.transform.LookAt(PlayerCamera.transform);
	}
}
