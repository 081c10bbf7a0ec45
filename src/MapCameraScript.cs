/*
 * Makes a map camera follow the target across the ground plane. Each frame it copies the target's
 * x and z and keeps its own height, so the view stays centred over the target from above.
 */
using UnityEngine;

public class MapCameraScript : MonoBehaviour {

	public Transform Target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.position = new Vector3(Target.transform.position.x, 
		                                            gameObject.transform.position.y, 
		                                            Target.transform.position.z);
	}
}
