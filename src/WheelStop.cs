/*
 * While JeepStop is true, disables every listed WheelRotate each frame so their wheels stop
 * spinning; it never turns them back on.
 */
using UnityEngine;

public class WheelStop : MonoBehaviour {
	public  WheelRotate[] Wheels;
	public bool JeepStop;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//stop wheels
		if (JeepStop) {
			for (int i = 0; i < Wheels.Length; i++) {
				Wheels [i].enabled = false;
			}
		}
	
	}
}
