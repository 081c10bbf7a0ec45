/*
 * Orbits the camera about the world up axis through the target's starting position at ten degrees
 * per second (20 × 0.5), after first turning to face it. The point is captured once in Start, so a
 * moving target is not followed.
 */
using UnityEngine;

public class CameraRotationScript : MonoBehaviour {

	public Transform target;
	Vector3 point;
	float speedMod = 0.5f;
	// Use this for initialization
	void Start () {
		point = target.transform.position;
		transform.LookAt(point);
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround (point, new Vector3(0.0f, 1.0f, 0.0f), 20.0f * Time.deltaTime * speedMod);
	}
}
