/*
 * On each tap, casts a ray from the HUD camera and acts on the tag of the closest collider hit:
 * Next opens level selection, and Home asks the object named GameController to return to the main
 * menu.
 */
using UnityEngine;

public class LevelCompleteLayerScript : MonoBehaviour {

	public Camera HUDCamera;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) 
		{	 
			RaycastHit hit;
			Ray ray= this.HUDCamera.ScreenPointToRay (Input.mousePosition);  
			
			if(Physics.Raycast(ray, out hit)){
				if (hit.collider.tag == "NextButton") {
					Application.LoadLevel("LevelSelectionNew");
				}
				if (hit.collider.tag == "HomeButton") {
					GameObject.Find("GameController").SendMessage("GoToMainMenu");
				}
        	}
		}

	}
}
