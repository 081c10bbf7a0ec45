using UnityEngine;
using UnityEngine.UI;
public class LevelUnlocking : MonoBehaviour
{
		public GameObject[] LevelButtons;
		public GameObject[] Locks;
		int LevelsUnlocked;
		public AudioClip ClickSound;
		public GameObject loadingIMG;
		
		// use this for initialization
		void Start ()
		{
		
				Time.timeScale = 1;
		#if UNITY_ANDROID
				AdMob.StartAdMob ();
		#endif
		#if UNITY_ANDROID
		AdNetwork.showChartboost();
		#endif


				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
		
				if (levelsUnlocked == 0) {
						levelsUnlocked = 1;
						PlayerPrefs.SetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED, levelsUnlocked);

				}
				
				for (int i = 0; i<levelsUnlocked; i++) {
						if (i < levelsUnlocked) {
								Locks [i].SetActive (false);
						}
				}
				
				for (int i =0; i < 10; i++) {
						if (i < levelsUnlocked) {
								LevelButtons [i].GetComponent<Button> ().enabled = true;
						} else {
								LevelButtons [i].GetComponent<Button> ().enabled = false;
						}
				}
		}
		void Update ()
		{
		
		}

		public void LevelOne ()
		{
				audio.PlayOneShot (ClickSound);
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 1) {
						return;
				}
				Constants.levelid = 1;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		
		
		}
		public void LevelTwo ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 2) {
						return;
				}
				Constants.levelid = 2;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}

		public void LevelThree ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 3) {
						return;
				}
				Constants.levelid = 3;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}

		public void LevelFour ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 4) {
						return;
				}
				Constants.levelid = 4;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}

		public void LevelFive ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 5) {
						return;
				}
				Constants.levelid = 5;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}

		public void LevelSix ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 6) {
						return;
				}
				Constants.levelid = 6;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}
		
		public void LevelSeven ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 7) {
						return;
				}
				Constants.levelid = 7;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}
		public void LevelEight ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 8) {
						return;
				}
				Constants.levelid = 8;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}
		
		public void LevelNine ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 9) {
						return;
				}
				Constants.levelid = 9;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}
		public void LevelTen ()
		{
				int levelsUnlocked = PlayerPrefs.GetInt (Constants.PLAYER_PREF_LEVELS_UNLOCKED);
				
				if (levelsUnlocked < 10) {
						return;
				}
				Constants.levelid = 10;
		loadingIMG.SetActive (true);
				Application.LoadLevel ("GamePlayScene");
		}



		public void BackSlect(){
			Application.LoadLevel ("MainMenuScene");
		}
	public void backbtnfun()
	{
		Application.LoadLevel("ModeSelection");
	}
		
}
