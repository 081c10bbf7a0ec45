/*
 * Starts a level when the objective screen's OK button is tapped. A raycast from the HUD camera
 * finds the OKButton collider, then the current level's object is enabled, the objective screen
 * hidden and NowlevelStarted set. Levels 1 and 9 start in third person with the map, pause and
 * joystick controls and the old follow camera. Other levels enable mouse look, the main camera and
 * the play buttons.
 */
using UnityEngine;

public class OKButtonScript : MonoBehaviour {

	public Camera HudCamera;
	RaycastHit hit;
	Ray ray;
	public GameObject playButtons;
	public GameObject GameController; 
	GameObject[] Arrows;
	public GameObject Canvas;
	public GameObject EventSystem;
	public GameObject MapBG;
	public GameObject dotEnemy1;
	public GameObject PauseBtn;
	public GameObject JoyStickButton;
	public SmoothFollowOld SmoothFollowOld;
	public SmoothFollow SmoothFollow;
	public GameObject dot1Level9;
	public GameObject[] EnemySoldiers;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if (Input.GetMouseButtonDown (0)) {
			ray = HudCamera.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.tag == "OKButton") {
					if(Constants.levelid != 1 && Constants.levelid !=9){
						Debug.Log("level id" + Constants.levelid);
						GameObject.Find("Player").GetComponent<MouseLooking>().enabled = true;
					}
				
					
					
					{
						// Levels is zero-based, so level id 3 enables Levels[2].
						GameController.GetComponent<GameControllerlevel1>().Levels[Constants.levelid-1].SetActive(true);
						if(Constants.levelid==1 || Constants.levelid == 9){
							Constants.isThirdPerson = true;
							MapBG.SetActive(true);
							if(Constants.levelid==1){
								dotEnemy1.SetActive(true);
							}
							if(Constants.levelid == 9){
								dot1Level9.SetActive(true);
								// On level 9, every listed enemy soldier is hidden when the level
								// starts.
								for(int i=0;i<EnemySoldiers.Length;i++){
									EnemySoldiers[i].SetActive(false);
								}
							}
							PauseBtn.SetActive(true);
							JoyStickButton.SetActive(true);
							
							SmoothFollowOld.enabled = true;
							SmoothFollow.enabled = false;
						}
						if(Constants.levelid==10){
							GameController.GetComponent<GameControllerlevel1>().Levels[Constants.levelid-1].SetActive(true);
						}
						
						// Time scale returns to normal as the level begins.
						Time.timeScale = 1;
						GameObject.Find("ObjectiveScreen").SetActive(false);
						if(Constants.levelid!=1 && Constants.levelid!=9){

							GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = true;
						
							playButtons.SetActive(true);
							PauseBtn.SetActive(true);
						}
						Constants.NowlevelStarted = true;
					}
				}
			}
		}
	}
}
