/*
 * Handles HUD taps only while the game is paused or over, routing Resume and Home to the assigned
 * GameController by message and reloading the current scene by index for Retry.
 */
using UnityEngine;

public class PauseOrGameOverLayerScript : MonoBehaviour {

	Ray ray;
	RaycastHit hit;
	public GameObject GameController;

	public Camera HUDCamera;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (Constants.isGamePaused || Constants.isGameOver) {
			if (Input.GetMouseButtonDown (0)) {	 
		
				ray = this.HUDCamera.ScreenPointToRay (Input.mousePosition);  
			
				if(Physics.Raycast(ray, out hit)){
					if (hit.collider.tag == "ResumeButton") {
						GameController.SendMessage("GameResume");
					}
					if (hit.collider.tag == "RetryButton") {
						Application.LoadLevel(Application.loadedLevel);
					}
					if (hit.collider.tag == "HomeButton") {
						GameController.SendMessage("GoToMainMenu");
					}

					
				}
			}
		}
	}
}
