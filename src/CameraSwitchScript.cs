/*
 * Waits five seconds after the scene starts, then switches on rotation in the first
 * CubeRotateScript found on this object or its children.
 */
using UnityEngine;
using System.Collections;

public class CameraSwitchScript : MonoBehaviour {

	public GameObject Camera1;
	public GameObject Camera2;
	void Start () {
		StartCoroutine (CameraChange ());

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator CameraChange(){
		yield return new WaitForSeconds(5);

		gameObject.GetComponentInChildren<CubeRotateScript> ().RotationCheck = true;
		}
}
