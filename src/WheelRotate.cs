/*
 * Spins a wheel three degrees about its local x axis each frame until another script disables this
 * component.
 */
using UnityEngine;

public class WheelRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Rotate (3, 0, 0);
	
	}
}
