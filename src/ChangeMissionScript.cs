/*
 * Runs the mission-select screen. Start plays or stops the music based on the saved setting. For
 * each of the first N level buttons, where N is the saved unlock count, it hides the lock child
 * and adds a BoxCollider so taps can hit the button. Update casts taps as rays through the HUD
 * camera and loads the scene that matches the hit collider's tag, showing the loading view first.
 * Escape returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeMissionScript : MonoBehaviour
{
	
	public System.Collections.Generic.Dictionary<int, bool> levelsDictionary = new System.Collections.Generic.Dictionary<int, bool>();
	public GameObject levels;
	public GameObject LoadingView;
	public GameObject[] MissionLocked;
	public bool moved;
	
	public Camera HUDCamera;
	
	Ray ray;
	RaycastHit hit;

	int levelsUnlocked;
	
	void Start ()
	{
		// Any stored value other than 1, including the 0 that GetInt returns when the key is
		// unset, stops the music.
		if (PlayerPrefs.GetInt (Constants.GAME_MUSIC) == 1 ) {
			audio.Play();
		} else {
			audio.Stop();
		}
		// GetInt returns 0 when the key is missing, so if nothing has been saved no level button
		// gets a collider.
		levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED );
		Debug.Log ("Levels Unlocked " + levelsUnlocked);
		for (int i = 0; i < levels.transform.GetChildCount(); i++) {
			// For example, with levelsUnlocked at 2, children 0 and 1 are unlocked and the rest
			// are left as they are.
			if(i< levelsUnlocked){
				// Child 0 of each level button is treated as its lock overlay.
				levels.transform.GetChild (i).transform.GetChild (0).gameObject.SetActive (false);
                // Locked buttons get no collider, so taps on them are never hit by the raycast
                // below.
                levels.transform.GetChild(i).transform.gameObject.AddComponent<BoxCollider>();
			}else{
			}
		}
	}
	

	void Update ()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenuScene");
        }
        // Unity reports a single touch as mouse button 0 by default, which lets taps drive this
        // menu.
        if (Input.GetMouseButtonDown(0))
        {
            ray = HUDCamera.ScreenPointToRay(Input.mousePosition);
            // Raycast hits only colliders, and the ray starts at the HUD camera, so buttons must
            // lie in that camera's view.
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log(hit.collider.tag);
                if (hit.collider.tag == "BackToMainMenu")
                {
                    ShowLoading();
                    Application.LoadLevel("MainMenuScene");
                }
                if (hit.collider.tag == "Level1")
                {
                    ShowLoading();
                    Application.LoadLevel("Level1");
                }
                if (hit.collider.tag == "Level2")
                {
                    ShowLoading();
                    Application.LoadLevel("Level2");
                }
                if (hit.collider.tag == "Level3")
                {
                    ShowLoading();
                    Application.LoadLevel("Level3");
                }
                if (hit.collider.tag == "Level4")
                {
                    ShowLoading();
                    Application.LoadLevel("Level4");
                }
                if (hit.collider.tag == "Level5")
                {
                    ShowLoading();
                    Application.LoadLevel("Level5");
                }
                if (hit.collider.tag == "PlayIcon")
                {
                    // Loads "Level" followed by the unlock count, for example Level3 when it is 3;
                    // this path skips ShowLoading.
                    Application.LoadLevel("Level" + levelsUnlocked);
                }
            }
        }
	}

	void ShowLoading ()
	{
		LoadingView.SetActive (true);
		moved = true;
		Debug.Log ("Move Completed");
	}
}
