using UnityEngine;

public class ArrowScript : MonoBehaviour {

	// Use this for initialization
	void Start(){
		Destroy(gameObject,4f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
