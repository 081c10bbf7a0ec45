/*
 * Sets up the main menu: restores normal time, starts ads, makes sure music, sound and
 * level-unlock preferences exist, loads them into local flags and starts or stops the menu music;
 * each tap release then raycasts from MainCam and dispatches on the hit collider's tag to load
 * levels, quit, toggle settings or open links from AdNetwork.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScript : MonoBehaviour {

	public GameObject PlayButton;
	public GameObject RateButton;
	bool isMusicOn = true;
	bool isSoundOn = true;
	bool isHelpOn;

	public Camera MainCam;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		AdMob.StartAdMob ();


		if(!PlayerPrefs.HasKey(Constants.GAME_MUSIC)) {
			PlayerPrefs.SetInt(Constants.GAME_MUSIC , 1);
		
		}
	
		
	
		if(!PlayerPrefs.HasKey(Constants.GAME_SOUNDS)) {
			PlayerPrefs.SetInt(Constants.GAME_SOUNDS , 1);
		}	
			
		if(!PlayerPrefs.HasKey(Constants.PLAYER_PREF_LEVELS_UNLOCKED)) {
			PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED , 1);
		}
		// The flags are read only after the keys above exist, so the music check below sees saved
		// values.
		GetGameSettingValues();
		
		if(isMusicOn) {
			audio.Play();
		}
		else {
			audio.Stop();
		}
	}
	void GetGameSettingValues(){
		if(PlayerPrefs.HasKey(Constants.GAME_MUSIC)) {
			if(PlayerPrefs.GetInt(Constants.GAME_MUSIC) == 1) isMusicOn = true;
			else isMusicOn = false;
		}
		else {
			PlayerPrefs.SetInt(Constants.GAME_MUSIC , 1);
		}
		
		if(PlayerPrefs.HasKey(Constants.GAME_SOUNDS)) {
			if(PlayerPrefs.GetInt(Constants.GAME_SOUNDS) == 1) isSoundOn = true;
			else isSoundOn = false;
		}
		else {
			PlayerPrefs.SetInt(Constants.GAME_SOUNDS , 1);
		}
	}
	// Update is called once per frame
	void Update () {
		// Acts on button release rather than press, unlike the in-game HUD scripts.
		if (Input.GetMouseButtonUp (0)) 
		{	 
			
			RaycastHit hit;
			Ray ray= MainCam.ScreenPointToRay (Input.mousePosition);  
			
			if(Physics.Raycast(ray, out hit))
			{
				if(hit.collider.tag=="PlayButton") 
				{
					Debug.Log("Play Button Hit");
					Application.LoadLevel("LevelSelectionNew");
				}
				if(hit.collider.tag=="yes") 
				{
					Application.Quit();
				}
				if(hit.collider.tag=="SoundButton") 
				{
					Debug.Log("Sound button Click");
					SetSoundSettings();
					
				}	
				if(hit.collider.tag=="MusicButton") 
				{
					Debug.Log("Music button Click");
					SetMusicSettings();
				}	
				
				if(hit.collider.tag == "RateButton"){
					
					Debug.Log("Rate button Click");
					Application.OpenURL(AdNetwork.rateUsLink());	
				}
				if(hit.collider.tag == "MoreApps"){
					
					Debug.Log("MoreApps button Click");
					Application.OpenURL(AdNetwork.moreAppsLink());	
				}
			}
		}
		
	}
	
	/// <summary>
	/// Waits one second before loading the level scene, so it has to be run as a coroutine through
	/// StartCoroutine.
	/// </summary>
	IEnumerator LoadGame()
	{
		Debug.Log ("in load game " );
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("SelectLevel");
	}


	
	void RateApp(){
		Application.OpenURL("market://details?id="+Constants.GAME_PACKAGE_NAME);
		PlayerPrefs.SetInt(Constants.RATE, 1);
	}
	
	
	/// <summary>
	/// Each toggle flips the local flag and saves 1 or 0 at once, so SoundManagerScript reads the
	/// new value when it next starts.
	/// </summary>
	void SetSoundSettings(){
		if(isSoundOn) {
			isSoundOn = false;
			PlayerPrefs.SetInt(Constants.GAME_SOUNDS , 0);
		}
		else {
			isSoundOn = true;
			PlayerPrefs.SetInt(Constants.GAME_SOUNDS ,1);
		}	
	}

	/// <summary>
	/// Music also starts or stops immediately, since the menu's own AudioSource plays it.
	/// </summary>
	void SetMusicSettings(){
		if(isMusicOn) {
			isMusicOn = false;
			audio.Stop();
			PlayerPrefs.SetInt(Constants.GAME_MUSIC , 0);
		}
		else {
			isMusicOn = true;
			audio.Play();
			PlayerPrefs.SetInt(Constants.GAME_MUSIC ,1);
		}	
	}
}
