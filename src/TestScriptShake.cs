/*
 * While Constants.ShakeTime is set, jitters the FPS camera each frame by up to shakeAmount around
 * a height of 1.78, keeping the main camera's z position.
 */
using UnityEngine;

public class TestScriptShake : MonoBehaviour {
	public Camera FpsCamera;
	private float shakeAmount = 1f;

	void Start(){
	}
	
	// Update is called once per frame
	void Update () {
		if (Constants.ShakeTime){
			FpsCamera.transform.localPosition = new Vector3(Random.insideUnitSphere.x * shakeAmount,
		                                                     Random.insideUnitSphere.y * shakeAmount + 1.78f,
		                                                     Camera.main.transform.localPosition.z);
		
		}
	}
}
