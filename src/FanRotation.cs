/*
 * Spins 10 degrees about local z per frame, tied to frame rate.
 */
using UnityEngine;

public class FanRotation : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (0, 0, 10);
	}
}
