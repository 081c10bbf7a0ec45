using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// This class manages a single game level.
/// </summary>
public class GameControllerLevel4 : MonoBehaviour 
{
	/// <summary>
	/// Score for the total game.
	/// </summary>
	public float Score;
	
	/// <summary>
	/// Best score achieved in the game.
	/// </summary>
	public float BestScore;
	/// <summary>
	/// The number of levelEnemies .
	/// </summary>
	public int TargetNoOfLevelEnemies;
	/// <summary>
	/// The number of levelEnemies destroyed .
	/// </summary>
	public int NoOfEnemiesDestroyed;
	/// <summary>
	/// The game over layer.
	/// This layer is deactivated start .
	/// </summary>
	public GameObject GameOverLayer;
	/// <summary>
	/// The game paused layer.
	/// </summary>
	public GameObject GamePausedLayer;
	/// <summary>
	/// Timer that paces the blood shown on screen while
	/// the player's health is low.
	/// </summary>
	private Timer BloodScreenTimer;
	public GameObject onScreenBlood;
	public Camera HudCamera;
	public GameObject Player;
	public GameObject prefab_timer;
	public TextMesh EnemiesKillsText;
	
	/// <summary>
	/// Starts this instance.
	/// </summary>
	private void Start()
	{

		Constants.LevelCount = 4;
		Time.timeScale = 1;
        onScreenBlood.SetActive(false);
        BloodScreenTimer = CreateTimer(3);
		BloodScreenTimer.StartTimer();
		InitializeGameValues();
	}

	
	// Update is called once per frame
	void Update () 
	{
		EnemiesKillsText.text = NoOfEnemiesDestroyed.ToString() + "/" + TargetNoOfLevelEnemies.ToString();

		Debug.Log ("Player Health" + Constants.PlayerHealth);
		if (Constants.PlayerHealth < Constants.playerTotalHealth/2 && Constants.TimeForWave > 0.5f) 
		{
			if (BloodScreenTimer.Toggle())
			{
				if (!Constants.isGameSlow)
				{
					ShowBloodShot (); // If Player Health is less than 50% of its original strength there will be blood spill on screen
				}
				Debug.Log("Firing bullet new ");
			}

		}

		if (Constants.PlayerHealth > 0 && !Constants.IsLevelCompleted && NoOfEnemiesDestroyed == TargetNoOfLevelEnemies) 
		{
			Debug.Log ("Inside level completion checker");
			Constants.IsLevelCompleted = true;
			StartCoroutine(Levelcompletion ());
		} 
		
		
		else if (Constants.PlayerHealth <= 0 && !Constants.isGameOver) 
		{
			Constants.isGameOver = true;
			GameOver(); //If player health  is zero or less game is over
		}
	}
	
	#region GAME Tasks
	
	/// <summary>
	/// Initializes the game values.
	/// </summary>
	public void InitializeGameValues()
	{
		
	 Constants.PlayerHealth 	  = Constants.playerTotalHealth;
 		Score 				= 0;
		Constants.isGameOver			= false;
		Constants.isGamePaused			= false;
     Constants.IsLevelCompleted		= false;
     TargetNoOfLevelEnemies = 20;
     NoOfEnemiesDestroyed = 0;
	}
	/// <summary>
	/// Registers handlers for game events.
	/// </summary>
	void OnEnable()
	{
        EventBroadcaster.EnemySoldierDestroyedEventMsg += EnemyDestroyed;
	}
	
	
	/// <summary>
	/// Un registers handlers for game events.
	/// </summary>
	void OnDisable()
	{	
        EventBroadcaster.EnemySoldierDestroyedEventMsg -= EnemyDestroyed;
	}

    public void EnemyDestroyed()
    {
        NoOfEnemiesDestroyed = NoOfEnemiesDestroyed + 1;
        Debug.Log("Enemies Destroyed  =" + NoOfEnemiesDestroyed);
    }

    public void GamePaused()
    {
        Constants.isGamePaused = true;
        GamePausedLayer.SetActive(true);
        Time.timeScale = 0;
        
    }
    public void GameResume()
    {
        Debug.Log("Yahan Aya ha ");
        Constants.isGamePaused = false;
        GamePausedLayer.SetActive(false);
        Time.timeScale = 1;
    }
	
	/// <summary>
	/// Gos the level.
	/// </summary>
	public void GameReload()
	{
        Constants.isGameOver = false;
        Application.LoadLevel("Level4");
    }


	public void GoToMainMenu()
	{
        Constants.isGameOver = false;
        Application.LoadLevel("MainMenuScene");
    }

	

	/// <summary>
	/// Shows the blood shot.
	/// </summary>
	private void ShowBloodShot()
	{
		onScreenBlood.SetActive(true);
		iTween.FadeTo(onScreenBlood, iTween.Hash("alpha",0,"time",0));
		iTween.FadeTo(onScreenBlood, iTween.Hash("alpha",1,"oncompletetarget",transform.gameObject,"delay",.1, "time", 0.2));
		iTween.FadeTo(onScreenBlood, iTween.Hash("alpha",0,"oncompletetarget",transform.gameObject,"delay",.6));
		
	}

	Timer CreateTimer(float delay_)
	{
		GameObject TimerGameObject;
		TimerGameObject = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer_ = TimerGameObject.GetComponent<Timer>();
		timer_.SetTimeDuration(delay_);
		return timer_;
	}
    #endregion

    #region Mission Successfull
    IEnumerator Levelcompletion()
    {
        if (Constants.LevelCount == PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED))
        {
            PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, (PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED) + 1));
        }

       
        yield return new WaitForSeconds(0.1f);
        StartNewLevel();

    }

    private void StartNewLevel()
    {
        StartNewWaveAnimation();
    }

    public void StartNewWaveAnimation()
    {

        GameObject colorBackGround = GameObject.Find("LevelCompleteLayer"); //Find level complete all the game object
        iTween.MoveBy(colorBackGround, iTween.Hash("y", -6f, "easeType", "easeInOutExpo", "loopType", "none", "delay", 1.2f, "oncomplete", "StopGame", "oncompletetarget", transform.gameObject)); //Then move the layer to screen
    }

	///Mission Completed, Continue game with new mission
    public void ContinueGamewithNewMission()
    {
        Application.LoadLevel("SelectLevel");
    }

    public void StopGame()
    {
        Constants.isGamePaused = true;
        Time.timeScale = 0f;
    }
	#endregion
	#region Mission Unsuccessfull
	
	public void GameOver()
	{
		onScreenBlood.SetActive(true);
		Time.timeScale = 0;
		Constants.isGameOver = true;
		GameOverLayer.SetActive(true);
        
	}

	#endregion
}
