using UnityEngine;

public class PlaneScript : MonoBehaviour {

	public GameObject Character;
	public GameObject Canvas;
	public GameObject PlaneCamera;
	public GameObject EventSystem;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "PlanePoint") {
			Character.SetActive(true);
			Invoke("CameraShut",0.5f);
			}
		}
	void CameraShut(){
		PlaneCamera.SetActive(false);
		gameObject.SetActive(false);
		}
}
