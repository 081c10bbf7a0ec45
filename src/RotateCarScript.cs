/*
 * Spins this object about its z axis at RotationValue degrees per second.
 */
using UnityEngine;

public class RotateCarScript : MonoBehaviour {
	public int RotationValue=0;
	

	void Start(){
	}
	
	void Update () {
	transform.Rotate(0,0,RotationValue * Time.deltaTime);
	}
}
