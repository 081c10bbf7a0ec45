/*
 * Runs one gameplay scene for every level. On start it reads Constants.levelid to switch on that
 * level's objects, place the player, and write the kill target, time limit and health factor into
 * the static Constants. Each frame it compares those shared counters to decide blood-screen
 * flashes, level completion and game over. When islevelAnim is set, completion first runs a
 * per-level end animation coroutine; otherwise it unlocks the next level and shows the completion
 * layer. Pausing, game over and completion all freeze play by setting Time.timeScale to 0, and the
 * public methods resume, reload or change scene.
 */
using UnityEngine;
using System.Collections;

public class GameControllerlevel1 : MonoBehaviour {

	public GameObject GameOverLayer;
	public GameObject GamePausedLayer;
	public GameObject LevelCompletionLayer;
	public GameObject onScreenBlood ;
	public Camera HudCamera;
	public GameObject Character;
	public GameObject Player;
	public TextMesh EnemiesKillsText;
    public GameObject[] Levels;
    public GameObject EnemyLevel8;

    public Camera PlayerCamera;
    public ZoomButtonScript ZooButton;

    public GameObject Hostage;
    public Fading Fading;
	/// <summary>
	/// Created in Start with a 3 second duration; the blood-screen check in Update only fires when
	/// its Toggle returns true.
	/// </summary>
	private Timer BloodScreenTimer;
	public GameObject prefab_timer;
	/// <summary>
	/// Makes the levelid 9 switch-over in Update run once, at the moment the fourth enemy is
	/// destroyed.
	/// </summary>
	private bool CheckLevel8=true;
	/// <summary>
	/// While true, the general game-over check in Update is skipped. The level 5 death path sets
	/// it, and EndPointCheckFun clears it two seconds later.
	/// </summary>
	private bool GameOverControll;
    public GameObject AnimCamLevel5;
	public GameObject PlaneLevel7;

    public GameObject Prisoner1Level5;
    public GameObject Prisoner2Level5;

    public float Score;
    public float BestScore; 

	public GameObject HudLayer;
	public GameObject Canvas;
    public GameObject Character01;
    public GameObject ExportObject;
    public GameObject indication2;
    public GameObject[] CarsAnim;

    public GameObject healthBarBase;
    public GameObject healthBar;
	public GameObject pauseBtn;

    /// <summary>
    /// Seconds that LevelEndAnim waits before clearing the animation flags. It is only set for
    /// levels 2, 3, 5, 6, 8 and 10, so for any other level it keeps its default of 0 and the wait
    /// ends at once.
    /// </summary>
    private float animTime;

    public GameObject TimeBar;

    public GameObject JoyStickButton;
    public GameObject PlayButtons;
    public GameObject PauseBtn;
    public GameObject MainCamera;
    public GameObject MapCamera;

    public GameObject dot2Level9;

    public GameObject TextMeshTime;

    // Use this for initialization
    void Start () 
	{
        // Constants fields are static and keep their values across scene loads, so every flag the
        // level relies on is reset here before Intialize runs.
        Constants.LevelCount = 1;

        AdMob.StopAdMob();

		//İntializing the Game

		Time.timeScale = 1.0f;

		onScreenBlood.SetActive (false);
		BloodScreenTimer = CreateTimer(3.0f);
		BloodScreenTimer.StartTimer ();

		Constants.isGameOver = false;
		Constants.EndPointCheck = false;
		// This reset must come before Intialize, because level 10 sets SuicideCheckNew and
		// islevelAnim to true in Intialize and those values would otherwise be overwritten.
		Constants.SuicideCheck = Constants.SuicideCheckNew = Constants.islevelAnim = Constants.isThirdPerson = Constants.NowlevelStarted = Constants.isDied = false;
		Constants.isTimeLevel = true;
		pauseBtn.SetActive (false);

        // Intialize sets the level's target and timer, and InitializeGameValues then sets health
        // and clears the pause and completion flags.
        Intialize ();
		InitializeGameValues ();

        // For level 9, Character01 starts at the Cubelevel8Pos marker instead of the default
        // player position.
        if (Constants.levelid == 9) {

            ExportObject.SetActive(true);
            Character01.transform.position=GameObject.Find("Cubelevel8Pos").transform.position;
            Character01.transform.rotation=GameObject.Find("Cubelevel8Pos").transform.rotation;
        }



	}
	
	// Update is called once per frame
	void Update () 
	{


		// Level 9 has two phases. After four kills, this block hides the Player rig, moves it to
		// PlayerCube1, and hands control to Character with the joystick, pause button, map camera
		// and second map dot.
		if(Constants.levelid==9 && Constants.NoOfEnemiesDestroyed==4 && CheckLevel8 )
		{
			CheckLevel8=false;
			Player.SetActive(false);
			Player.transform.position=GameObject.Find("PlayerCube1").transform.position;
			Player.transform.rotation=GameObject.Find("PlayerCube1").transform.rotation;
			Character.SetActive(true);
            PlayButtons.SetActive(false);
            PauseBtn.SetActive(true);
            MainCamera.SetActive(true);
            JoyStickButton.SetActive(true);
            dot2Level9.SetActive(true);
            MapCamera.SetActive(true);
            GameObject.Find("dotSign1Level9").SetActive(false);
            indication2.SetActive(true);
		}

		// Shown as kills over target, for example "2/7" on level 9.
		EnemiesKillsText.text=Constants.NoOfEnemiesDestroyed.ToString()+"/"+Constants.TargetNoOfLevelEnemies.ToString();


		//Blood Screen
		if(Constants.playerTotalHealth < Constants.PlayerHealth / 2 && Constants.TimeForWave > 0.5 && BloodScreenTimer.Toggle()==true)
		{
			if(!Constants.isGameSlow)
				ShowBloodShot ();

			Debug.Log ("Firing bullet new ");
		}


		//Level Completion
		if (Constants.IsLevelCompleted == false && Constants.NoOfEnemiesDestroyed == Constants.TargetNoOfLevelEnemies) {
			
			Constants.IsLevelCompleted = true;

            // Hides the shooting controls through the SniperGun object's GunFireScriptSniper
            // component.
            GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>().playButtons.SetActive(false);

			pauseBtn.SetActive (false);

            // These are two separate ifs. LevelEndAnim does not change islevelAnim before its
            // first yield, so only one branch runs in this frame. When the animation ends, both
            // flags are cleared, and on the next frame this block runs again through the second
            // branch.
            if(Constants.islevelAnim == true)
            {
                StartCoroutine(LevelEndAnim());
            }
       
           if(Constants.islevelAnim == false)
            {
                // Resets the scope zoom to a 60 degree field of view and shows the gun model again
                // before the completion screen.
                PlayerCamera.fieldOfView = 60.0f;
                ZooButton.setGunRendererOn();
                
                StartCoroutine(Levelcompletion());
            }
		}

        // On level 5, death does not end the game at once. GameOverControll blocks the general
        // check, the prisoner ragdoll is spawned, and EndPointCheckFun raises EndPointCheck after
        // 2 seconds so the check below then fires.
        if (Constants.playerTotalHealth <= 0 && Constants.isDied == false && Constants.levelid == 5) {


            Debug.Log ("ragdollFun");

            Constants.isDied = true;
            GameOverControll=true;
            Invoke ("EndPointCheckFun", 2.0f);
            // Switches on the fifth child of the Prisoner object.
            GameObject.Find ("Prisoner").transform.GetChild (4).gameObject.SetActive (true);

            if (GameObject.Find ("Prisoner")) {

                GameObject.Find ("Prisoner").GetComponent<RagdollInstantiate> ().InstantiateRagdoll ();
            }
        } 




		//GameOver
		if (GameOverControll == false) 
		{
			// Any one of four conditions ends the game: no health left, time below zero,
			// EndPointCheck raised (by level 5 death or the civilian death in
			// GunFireScriptSniper), or SuicideCheck.
			if (Constants.playerTotalHealth <= 0 || Constants.targetTime < 0 || Constants.EndPointCheck || Constants.SuicideCheck) 
			{
                // isGameOver ensures GameOver and its ad run only once for each loss.
                if (Constants.isGameOver == false) 
				{
					Constants.isGameOver = true;

					if (GameObject.Find ("PlayButtons"))
                        GameObject.Find ("PlayButtons").SetActive(false);

                    GameOver();
				}
			}
		}
	}






	/// <summary>
	/// Levels and the PlayerPositions children are both indexed by levelid minus 1, so level 3 uses
	/// Levels[2] and the third spawn point.
	/// </summary>
	public void Intialize()
	{
		// Level 10 has no entry switched on here.
		if(Constants.levelid != 10)
			Levels [Constants.levelid - 1].SetActive (true);
        // Every level except 1 and 9 turns off the object named "Main Camera".
        if(Constants.levelid != 1 && Constants.levelid != 9)
        {
            GameObject.Find("Main Camera").SetActive(false);
        }
        GameObject.Find("Player").transform.position = GameObject.Find("PlayerPositions").transform.GetChild(Constants.levelid - 1).transform.position;
        GameObject.Find("Player").transform.rotation = GameObject.Find("PlayerPositions").transform.GetChild(Constants.levelid - 1).transform.rotation;
		// Each case sets the kill target, the time limit and the player health factor for its
		// level. The levels marked islevelAnim get an end animation in LevelEndAnim.
		switch (Constants.levelid) 
		{
            // Level 1 starts with the Player rig off and no health bar.
            case 1:
                Constants.levelid = 1;
                Constants.TargetNoOfLevelEnemies = 1;
                Constants.NoOfEnemiesDestroyed = 0;
                Player.SetActive(false);
                Constants.isTimeLevel = true;
                Constants.targetTime = 60.0f;
                healthBarBase.SetActive(false);
                healthBar.SetActive(false);
             break;
            case 2:
                Constants.levelid = 2;
                Constants.TargetNoOfLevelEnemies = 1;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.targetTime = 60.0f;
                Constants.islevelAnim = true;
                Constants.playerHealthFactor = 1.0f;
                Levels[Constants.levelid - 1].SetActive(true);
                break;
            case 3:
                Constants.levelid = 3;
                Constants.TargetNoOfLevelEnemies = 3;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.targetTime = 80.0f;
                Constants.playerHealthFactor = 1.0f;
                Constants.islevelAnim = true;
                Levels[Constants.levelid - 1].SetActive(true);
                break;

            case 4:
                Constants.levelid = 4;
                Constants.TargetNoOfLevelEnemies = 6;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 0.3f;
                Constants.targetTime = 80.0f;
                Levels[Constants.levelid - 1].SetActive(true);
                break;
            // Level 5 keeps the health bar object active but hides its sprites.
            case 5:
                Constants.levelid = 5;
                Constants.TargetNoOfLevelEnemies = 1;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 13.0f;
                Constants.targetTime = 30.0f;
                Constants.islevelAnim = true;
                healthBarBase.GetComponent<SpriteRenderer> ().enabled = false;
                healthBar.GetComponent<SpriteRenderer> ().enabled = false;
               
                break;
            case 6:
                Constants.levelid = 6;
                Constants.TargetNoOfLevelEnemies = 6;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 0.6f;
                Constants.targetTime = 80.0f;
                Constants.islevelAnim = true;
                
                break;
            case 7:
                Constants.levelid = 7;
                Constants.TargetNoOfLevelEnemies = 7;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 0.3f;
                Constants.islevelAnim = true;
                Constants.targetTime = 80.0f;
                break;
            case 8:
                Constants.levelid = 8;
                Constants.TargetNoOfLevelEnemies = 5;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 1.0f;
                Constants.islevelAnim = true;
                Constants.targetTime = 90.0f;
                break;
            // Level 9 starts with the Player rig off; Update turns the second phase on after four
            // kills.
            case 9:
                Constants.levelid = 9;
                Player.SetActive(false);
                Constants.TargetNoOfLevelEnemies = 7;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.playerHealthFactor = 2.0f;
                Constants.targetTime = 110.0f;
                break;
            // Level 10 has no time limit and starts its car animations. SuicideCheckNew makes body
            // shots in GunFireScriptSniper set off the suicide blast instead of a normal kill.
            case 10:
                Constants.levelid = 10;
                Constants.TargetNoOfLevelEnemies = 1;
                Constants.NoOfEnemiesDestroyed = 0;
                Constants.SuicideCheck = false;
                Constants.isTimeLevel = false;
                Constants.targetTime = 1f;
                Constants.SuicideCheckNew = true;
                for (int i = 0; i < CarsAnim.Length; i++)
                {
                    CarsAnim[i].SetActive(true);
                }
                Constants.islevelAnim = true;
                healthBarBase.GetComponent<SpriteRenderer>().enabled = false;
                healthBar.GetComponent<SpriteRenderer>().enabled = false;
                TimeBar.SetActive(false);
                TextMeshTime.SetActive(false);
                break;

		}
	}

	/// <summary>
	/// playerTotalHealth starts at 99 against a PlayerHealth of 100, so the blood-screen threshold
	/// is 50.
	/// </summary>
	public void InitializeGameValues()
	{
		Constants.PlayerHealth = 100.0f;

        Constants.playerTotalHealth = 99;

		Score = 0.0f;

		Constants.isGameOver = false;
		Constants.isGamePaused = false;
		Constants.IsLevelCompleted = false;

	}


	/// <summary>
	/// Subscription and removal are paired so the static event never holds this handler after the
	/// object is disabled.
	/// </summary>
	void OnEnable ()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg += EnemyDestroyed;

	}

	void OnDisable ()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg -= EnemyDestroyed;

	}

	public void EnemyDestroyed()
	{
	}

	/// <summary>
	/// Freezes gameplay with timeScale 0 and hides every control except the pause layer.
	/// </summary>
	public void GamePaused()
	{
        JoyStickButton.SetActive(false);
        pauseBtn.SetActive(false);
        PlayButtons.SetActive(false);


		Constants.isGamePaused = true;
		GamePausedLayer.SetActive (true);
		Time.timeScale =0.0f;

    }

	/// <summary>
	/// Restores only the control set that matches the current view: the joystick in third person,
	/// the play buttons otherwise.
	/// </summary>
	public void GameResume()
	{
        if (Constants.isThirdPerson)
            JoyStickButton.SetActive(true);
        else
            PlayButtons.SetActive(true);

        pauseBtn.SetActive(true);


		Constants.isGamePaused = false;
		GamePausedLayer.SetActive (false);
		Time.timeScale = 1.0f;
	}


	/// <summary>
	/// Constants.levelid is left unchanged, so Start sets up the same level again after the load.
	/// </summary>
	public void GameReload()
	{
		Constants.isGameOver = false;
		Application.LoadLevel ("Level1");
	}

	public void GoToMainMenu()
	{

		Constants.isGameOver = false;
		Application.LoadLevel ("MainMenuScene");
	}

	/// <summary>
	/// Three tweens in sequence: the overlay snaps to alpha 0, fades in over 0.2 seconds after a
	/// 0.1 second delay, then fades back to 0 after a 0.6 second delay. The object stays active but
	/// invisible.
	/// </summary>
	void ShowBloodShot()
	{
		onScreenBlood.SetActive (true);
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0, "time", 0));
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 1, "oncompletetarget", this.transform.gameObject, "delay", 0.1, "time", 0.2));
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0, "oncompletetarget", this.transform.gameObject, "delay", 0.6));
	}



	/// <summary>
	/// Each call creates a new timer object from the prefab. The caller must still start it.
	/// </summary>
	private Timer CreateTimer(float delay_)
	{
		GameObject newGameObject = (GameObject)Instantiate (prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = newGameObject.GetComponent<Timer> ();
		timer.SetTimeDuration (delay_);
		return timer;
	}

    private IEnumerator Levelcompletion()
    {
        // Unlocks a level only when the highest unlocked level is the one just finished. For
        // example, with 3 unlocked, finishing level 3 stores 4, while replaying level 2 changes
        // nothing. Level 10 never unlocks another.
        if(Constants.levelid == PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED) && Constants.levelid < 10)
        {
            PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED) + 1);
        }


        // WaitForSeconds uses scaled time, which is 1 at this point, so the completion screen
        // appears after 0.1 seconds.
        yield return new WaitForSeconds(0.1f);
        StartNewLevel();

    }

    private IEnumerator LevelEndAnim()
    {
        if (Constants.levelid == 2)
        {

            GameObject.Find ("Prisoner").GetComponent<hoMove> ().enabled = true;
            GameObject.Find("Prisoner").animation.Play("Run");
            animTime = 4.0f;
        }
        if (Constants.levelid == 3)
        {
            

            GameObject.Find("Prisoner").GetComponent<hoMove>().enabled = true;
            GameObject.Find("Prisoner").animation.Play("Run");
            animTime = 3.0f;
        }

        // AnimCamera is indexed by levelid minus 1. Levels 5 and 10 are skipped; level 5 uses
        // AnimCamLevel5 instead.
        if(Constants.levelid != 5 && Constants.levelid != 10)    //For 5th level there is no AnimCamera so i negeted the range of levelId
          Fading.AnimCamera[Constants.levelid-1].SetActive(true);

        // Level 8 starts the plane's path movement.
        if (Constants.levelid == 8)
        {
            PlaneLevel7.GetComponent<hoMove>().enabled = true;
            animTime = 3.0f;
        }

        if (Constants.levelid == 5)
        {
           
            AnimCamLevel5.SetActive(true);
            animTime = 7.0f;
        }

        if(Constants.levelid == 6)
        {
            Prisoner1Level5.GetComponent<hoMove>().enabled = true;
            Prisoner1Level5.animation.Play("Run");
            Prisoner2Level5.GetComponent<hoMove>().enabled = true;
            Prisoner2Level5.animation.Play("Run");
            animTime = 6.0f;
        }

        if(Constants.levelid == 10)
        {
            animTime = 8.0f;
        }

        yield return new WaitForSeconds(animTime);

       // Clearing both flags makes Update detect completion again on the next frame with
       // islevelAnim false, which leads to Levelcompletion and the completion screen.
       Constants.islevelAnim = false;
       Constants.IsLevelCompleted = false;
    }

    /// <summary>
    /// Shows the completion layer and an interstitial ad, then freezes play through StopGame.
    /// </summary>
    private void StartNewLevel()
    {
        LevelCompletionLayer.SetActive(true);
        AdMob.StartAdMob();
        AdMob.showInterstitial();
        StopGame();
    }

    /// <summary>
    /// Slides the LevelCompleteLayer object down by 6 units after a 1.2 second delay, then calls
    /// StopGame on this object when the move ends.
    /// </summary>
    public void StartNewWaveAnimation()
    {
        GameObject levelCompleteLayer = GameObject.Find("LevelCompleteLayer");
		iTween.MoveBy (levelCompleteLayer, iTween.Hash("y",-6.0f,"easeType","easeInOutExpo","loopType","none","delay",1.2f,
			"oncomplete", "StopGame", "oncompletetarget", this.transform.gameObject));
    }

    /// <summary>
    /// Invoked 2 seconds after the level 5 death. It raises EndPointCheck and lifts the
    /// GameOverControll block, so the next Update enters GameOver.
    /// </summary>
    private void EndPointCheckFun()
    {
        
        Constants.EndPointCheck = true;
        GameOverControll =false;
    }

	public void ContinueGamewithNewMission()
	{
		Application.LoadLevel ("SelectLevel");
	}

	/// <summary>
	/// Freezes play like GamePaused, but does not show the pause layer or change any buttons.
	/// </summary>
	public void StopGame()
	{
		Constants.isGamePaused = true;
		Time.timeScale =0.0f;
	}

	/// <summary>
	/// Leaves the blood overlay on, freezes time and shows the game-over layer with an interstitial
	/// ad. The isGameOver check in Update keeps this to one call.
	/// </summary>
	public void GameOver()
	{
        onScreenBlood.SetActive (true);
		pauseBtn.SetActive (false);
        Time.timeScale = 0.0f;

        Constants.isGameOver = true;
		GameOverLayer.SetActive (true);
		AdMob.StartAdMob();
        AdMob.showInterstitial();

    }

}
