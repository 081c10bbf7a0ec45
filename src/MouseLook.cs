/*
 * Camera-look component whose rotation limits and sensitivities are only settings here; Update
 * does nothing, and Start just stops any attached Rigidbody from rotating under physics.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")] 
public class MouseLook : MonoBehaviour {
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2}
	public RotationAxes axes = RotationAxes.MouseXAndY; 
	
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;

	public float minimumX = -360f;
	public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;
	
	float rotationY = 0f;
	
	void Update () {
		
	}
	
	
	void Start ()
	{	
		// Make the rigid body not change rotation
		
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
