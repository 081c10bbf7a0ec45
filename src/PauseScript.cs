/*
 * Pauses the game when a tap cast from the HUD camera hits an object tagged PauseButton, by
 * messaging the scene object named GameController.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {

	public Camera HudCamera;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {	 
			RaycastHit hit;
			
			Ray ray= HudCamera.ScreenPointToRay (Input.mousePosition);  
			
			if(Physics.Raycast(ray, out hit)){
				
				if(hit.transform.tag == "PauseButton"){
					
					GameObject.Find("GameController").SendMessage("GamePaused");
					
				}

			}
		}
	}
}
