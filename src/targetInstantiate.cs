/*
 * When this object's trigger meets a collider tagged targetTrigger, it stops the wheels under
 * Wheel and activates every object in targetPerson, so the vehicle halts and its targets appear.
 */
using UnityEngine;

public class targetInstantiate : MonoBehaviour {

	public GameObject[] targetPerson;
	public GameObject Wheel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "targetTrigger") {
			//stop wheel rotation
			stopWheelRotation ();

			for (int i = 0; i <targetPerson.Length ; i++) {
				targetPerson [i].SetActive(true);
			}
		}
	}

	public void stopWheelRotation(){
		// Every child of Wheel needs a WheelRotate; disabling that component halts its per-frame
		// rotation.
		for (int i = 0; i < Wheel.transform.childCount; i++) {
			Wheel.transform.GetChild(i).GetComponent<WheelRotate>().enabled = false;
		}
	}

}
