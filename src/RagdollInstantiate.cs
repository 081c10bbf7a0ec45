/*
 * Replaces a character with a ragdoll copy in the same position and rotation, then hides the
 * character and any PlayButtons object, and on level 5 enables the ragdoll's first child. Touching
 * an EndPoint trigger raises the global end-point flag.
 */
using UnityEngine;

public class RagdollInstantiate : MonoBehaviour {
	public GameObject Ragdoll_Prefab;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "EndPoint") {
			Constants.EndPointCheck = true;
			}
		}
	public void InstantiateRagdoll(){
		GameObject spawn_object = (GameObject)Instantiate(Ragdoll_Prefab, gameObject.transform.position, gameObject.transform.rotation);
		gameObject.SetActive (false);
		if (GameObject.Find ("PlayButtons")) {
						GameObject.Find ("PlayButtons").SetActive (false);
				}
		if (Constants.levelid == 5) {
						spawn_object.transform.GetChild (0).gameObject.SetActive (true);	
				}
		}
}
