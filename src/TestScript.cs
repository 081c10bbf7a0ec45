/*
 * Spins its object thirty degrees about the local z axis every frame, so the speed follows the
 * frame rate.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0, 30);
	
	}
}
