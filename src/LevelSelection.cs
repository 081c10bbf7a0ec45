/*
 * Runs the level select screen. It opens on the highest unlocked level stored in PlayerPrefs, and
 * the forward and back buttons step Constants.levelid and swap the preview sprite. Every frame,
 * Update shows the lock or select button and hides the arrows at either end. Choosing a level
 * shows a loading image and loads the gameplay scene one second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{


	public Sprite[]Levels;
	public Image sp;
	public GameObject loadingIMg;
	public GameObject farBtn;
	public GameObject BackBtn;
	public GameObject LockBtn;
	public GameObject SelectBtn;
	public Text LevelNo;



	int levelDisplay;

	// Use this for initialization

	void Start ()
	{

		Time.timeScale = 1;

		levelDisplay = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);

		Constants.levelid = levelDisplay;

		Debug.Log ("player"+Constants.levelid);

		Debug.Log (levelDisplay);

		// Levels is indexed from zero while level ids start at 1. With nothing unlocked (0), the
		// preview sprite is left unchanged.
		if (levelDisplay > 0){
			sp.GetComponent<Image>().overrideSprite = Levels [levelDisplay - 1];

			LevelNo.text = "Level  " +Constants.levelid.ToString();
		}
		


	
	}

	IEnumerator Loading(){
		
		yield return new WaitForSeconds (1.0f);
		
		Application.LoadLevel ("GamePlayScene");
		
	
	}

	public void GamePlay ()
	{
		
		sp.gameObject.SetActive (false);
		loadingIMg.SetActive (true);
		StartCoroutine(Loading());


	}

	public void BackSlect ()
	{

		Application.LoadLevel ("MainMenuScene");

	}

	/// <summary>
	/// This method has no lower bound of its own; Update hides the back button at level 1.
	/// </summary>
	public void BackwardPressed ()
	{ 
		Constants.levelid--;
		LevelNo.text = "Level  " +Constants.levelid.ToString();
		
		sp.GetComponent<Image> ().overrideSprite = Levels [Constants.levelid - 1];



	}

	public void FarwardPressed ()
	{
		Constants.levelid++;
		
		LevelNo.text = "Level  " +Constants.levelid.ToString();
		
		
		sp.GetComponent<Image> ().overrideSprite = Levels [Constants.levelid - 1];



	}

	void Update ()
	{
		
		// Levels above the unlocked count show the lock button in place of the select button.
		if(Constants.levelid <= PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED))
		
		{
			
			LockBtn.SetActive(false);
			
			SelectBtn.SetActive(true);
			
		}
		
		else 
		{
			
			LockBtn.SetActive(true);
			
			SelectBtn.SetActive(false);
			
		}
		
		
		
		
		if (Constants.levelid == 1) {
			
			
			
			BackBtn.SetActive (false); 
			
			farBtn.SetActive (true);
			
			
			
		}
		
		if(Constants.levelid == Levels.Length){
			
			
			
			farBtn.SetActive (false);
			
			
			
		}
		
		if (Constants.levelid > 1 && Constants.levelid < Levels.Length) {
			
			
			
			BackBtn.SetActive (true);
			
			farBtn.SetActive(true);
			
			
			
			
			
		}
		
		
		
		
		
		
		
	}
	

}
