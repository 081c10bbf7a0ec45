// The sniper levels' flow in GamePlayScene: level start, intro,
// objective OK, clock, zoom, health bar, blood screen, pause, level complete, game over, sounds.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a level with GamePlayScene.Load and passes the objective screen with StartLevel
/// or a tap on "OKButton". Host.Step and Host.RunFor then advance frames and game time. The
/// assertions read the static Constants fields and the objects the scene shows or hides.
/// </summary>
public class SniperLevelTests : GameTest
{
	/// <summary>
	/// The scene under test, assigned from GamePlayScene.Load in each test.
	/// </summary>
	GamePlayScene s;

	// GameTest's re-run of Constants' type initializer leaves the statics as they were on this
	// runtime, so the ones these tests read and no level start sets are put back here.
	public SniperLevelTests()
	{
		Constants.isGameSlow = false;
		Constants.TimeForWave = 120f;
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this is true just when an active object of
	/// that name exists.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// Counts every Host.Log entry that contains the text anywhere. The blood and retry tests count
	/// events by their log lines.
	/// </summary>
	static int Logged(string text) { return Host.Log.Count(l => l.Contains(text)); }

	/// <summary>
	/// Each row gives the level and the expected TargetNoOfLevelEnemies, targetTime and
	/// playerHealthFactor after loading. Level 10 expects a time of 1 but isTimeLevel false, so its
	/// clock does not count.
	/// </summary>
	[Theory]
	[InlineData(1, 1, 60f, -1f)]
	[InlineData(2, 1, 60f, 1f)]
	[InlineData(3, 3, 80f, 1f)]
	[InlineData(4, 6, 80f, 0.3f)]
	[InlineData(5, 1, 30f, 13f)]
	[InlineData(6, 6, 80f, 0.6f)]
	[InlineData(7, 7, 80f, 0.3f)]
	[InlineData(8, 5, 90f, 1f)]
	[InlineData(9, 7, 110f, 2f)]
	[InlineData(10, 1, 1f, -1f)]
	public void LevelStartSetsUpTheLevelAndResetsTheValues(int level, int kills, float time, float factor)
	{
		// Every counter and flag is first set to the opposite of its expected value. Each
		// assertion then shows that the load reset it, not that it kept a default.
		Constants.NoOfEnemiesDestroyed = 9;
		Constants.playerTotalHealth = -5f;
		Constants.isGameOver = Constants.IsLevelCompleted = Constants.EndPointCheck = Constants.isGamePaused = true;
		Constants.SuicideCheck = Constants.SuicideCheckNew = Constants.islevelAnim = Constants.isThirdPerson = Constants.NowlevelStarted = Constants.isDied = true;
		Constants.isTimeLevel = false;
		Constants.playerHealthFactor = -1f;
		// Time starts stopped, so the assertion on timeScale shows that loading sets it back to 1.
		Time.timeScale = 0f;
		s = GamePlayScene.Load(level);

		// The start spots are children of PlayerPositions in level order, so level 3 uses child
		// index 2.
		Transform spot = s.PlayerPositions.transform.GetChild(level - 1);
		Assert.Equal(spot.position, s.Player.transform.position);
		Assert.Equal(spot.rotation, s.Player.transform.rotation);
		Assert.Equal(level != 10, s.Levels[level - 1].activeSelf);
		// Level 10 turns on no entry of Levels. The added 1 makes the sum 1 for it too: 0 active +
		// 1.
		Assert.Equal(1, s.Levels.Count(l => l.activeSelf) + (level == 10 ? 1 : 0));
		// Levels 1 and 9 begin in third person, with the MainCamera object on and the sniper
		// Player off.
		bool thirdPerson = level == 1 || level == 9;
		Assert.Equal(thirdPerson, s.MainCamera.activeSelf);
		Assert.Equal(!thirdPerson, s.Player.activeSelf);
		Assert.Equal(kills, Constants.TargetNoOfLevelEnemies);
		Assert.Equal(time, Constants.targetTime);
		Assert.Equal(factor, Constants.playerHealthFactor);
		Assert.Equal("0/" + kills, s.KillsText.text);
		Assert.Equal(100f, Constants.PlayerHealth);
		// Total health becomes 99, not 100, which the health bar test sees as a scale of 0.99.
		Assert.Equal(99f, Constants.playerTotalHealth);
		Assert.False(Constants.isGameOver || Constants.IsLevelCompleted || Constants.EndPointCheck || Constants.isGamePaused);
		Assert.False(Constants.SuicideCheck || Constants.isThirdPerson || Constants.NowlevelStarted || Constants.isDied);
		Assert.Equal(level == 10, Constants.SuicideCheckNew);
		Assert.Equal(level != 10, Constants.isTimeLevel);
		// Only the listed levels set islevelAnim, so levels 1, 4 and 9 expect it false.
		Assert.Equal(new[] { 2, 3, 5, 6, 7, 8, 10 }.Contains(level), Constants.islevelAnim);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(s.Blood.activeSelf || s.PauseBtn.activeSelf);
		// Levels 5 and 10 keep the health bar object but hide its sprite, while level 1 turns the
		// whole object off.
		Assert.Equal(level != 5 && level != 10, s.HealthBar.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(level != 1, s.HealthBar.activeSelf);
		// Only level 10 shows Car1 and has no TimeBar.
		Assert.Equal(level == 10, On("Car1") && !On("TimeBar"));
		// On level 9 the character is placed on the Cubelevel8Pos marker.
		if (level == 9) Assert.Equal(GameObject.Find("Cubelevel8Pos").transform.position, GameObject.Find("Character01").transform.position);
		Assert.Equal(level == 9, On("ExportObject"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void IntroFadesOutWaitsFadesInThenShowsTheObjectiveWithTimeStopped()
	{
		s = GamePlayScene.Load(3);
		// The fade times asserted below assume this third timeArray entry is 2 seconds.
		s.Fading.timeArray[2] = 2f;
		Material screen = s.Fading.GetComponent<MeshRenderer>().material;
		Assert.False(s.PlayButtons.activeSelf);
		Assert.True(s.AnimCameras[2].activeSelf);
		Assert.False(s.PlayerCamera.enabled);
		// The fade alpha is near half at 2.5 s, zero by 5.1 s and near half again at 8.6 s. The
		// objective screen appears only by 10.2 s.
		Host.RunFor(2.5f);
		Assert.InRange(screen.color.a, 0.45f, 0.55f);
		Host.RunFor(2.6f);
		Assert.Equal(0f, screen.color.a);
		Host.RunFor(3.5f);
		Assert.InRange(screen.color.a, 0.4f, 0.6f);
		Assert.False(s.ObjectiveScreen.activeSelf);
		Host.RunFor(1.6f);
		Assert.True(s.ObjectiveScreen.activeSelf);
		// For level 3 only the third child of Objective is active.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => s.Objective.transform.GetChild(i).gameObject.activeSelf));
		Assert.False(s.AnimCameras[2].activeSelf);
		Assert.False(s.Fading.gameObject.activeSelf);
		// The objective screen leaves time stopped until the level is started.
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(10)]
	public void OkButtonStartsTheLevelInThirdPersonOnLevelOneElseThroughTheScope(int level)
	{
		s = GamePlayScene.Load(level);
		s.StartLevel();
		// Level 1 starts in third person, with the joystick, map background, enemy dot and follow
		// camera. Level 10 goes through the scope, with the play buttons, player camera and
		// MouseLooking.
		bool thirdPerson = level == 1;
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Constants.NowlevelStarted);
		Assert.False(s.ObjectiveScreen.activeSelf);
		Assert.True(s.Levels[level - 1].activeSelf);
		Assert.True(s.PauseBtn.activeSelf);
		Assert.Equal(thirdPerson, Constants.isThirdPerson);
		Assert.Equal(thirdPerson, On("JoyStickButton") && On("MapBG") && On("dotEnemy1"));
		Assert.Equal(thirdPerson, s.MainCamera.GetComponent<SmoothFollowOld>().enabled);
		Assert.Equal(!thirdPerson, s.PlayButtons.activeSelf);
		Assert.Equal(!thirdPerson, s.PlayerCamera.enabled && s.Player.activeSelf && s.Player.GetComponent<MouseLooking>().enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClockCountsTheLevelTimeDownAsMinutesAndSeconds()
	{
		s = GamePlayScene.Load(9);
		// After 9.2 s of intro the time limit is still the full 110.
		Host.RunFor(9.2f);
		Assert.Equal(110f, Constants.targetTime);
		s.Tap("OKButton");
		// After 10.5 s of play, 110 has dropped to about 99.45 s, which is 1 minute 39 seconds,
		// shown as 01:39.
		Host.RunFor(10.5f);
		Assert.InRange(Constants.targetTime, 99.4f, 99.5f);
		Assert.Equal("01:39", s.TimeText.text);
	}

	[Fact]
	public void ZoomButtonTogglesTheScope()
	{
		s = GamePlayScene.Load(2);
		s.StartLevel();
		MouseLooking look = s.Player.GetComponent<MouseLooking>();
		MeshRenderer gun = s.SniperGun.GetComponent<MeshRenderer>();
		s.Tap("ZoomButton");
		// Two seconds let the field of view settle. Zoomed, it is 10, with the large crosshair,
		// camera noise and sensitivity 2.5. Unzoomed, it is 60, with the gun mesh, small crosshair
		// and sensitivity 20.
		Host.RunFor(2f);
		Assert.InRange(s.PlayerCamera.fieldOfView, 10f, 10.01f);
		Assert.True(Constants.isGameZoom && look.Noise && s.CrossHairLarge.activeSelf);
		Assert.False(gun.enabled || s.CrossHairSmall.activeSelf);
		Assert.Equal(2.5f, look.sensitivityX);
		Assert.Equal(2.5f, look.sensitivityY);
		s.Tap("ZoomButton");
		Host.RunFor(2f);
		Assert.InRange(s.PlayerCamera.fieldOfView, 59.99f, 60f);
		Assert.False(Constants.isGameZoom || look.Noise || s.CrossHairLarge.activeSelf);
		Assert.True(gun.enabled && s.CrossHairSmall.activeSelf);
		Assert.Equal(20f, look.sensitivityX);
		Assert.Equal(20f, look.sensitivityY);
	}

	[Fact]
	public void HealthBarShowsTheHealthLeft()
	{
		s = GamePlayScene.Load(4);
		// The bar's x scale follows playerTotalHealth / 100: 99 gives 0.99, and 99 − 50 = 49 gives
		// 0.49 after one frame.
		Assert.Equal(0.99f, s.HealthBar.transform.localScale.x, 4);
		Constants.playerTotalHealth -= 50f;
		Host.Step();
		Assert.Equal(0.49f, s.HealthBar.transform.localScale.x, 4);
	}

	[Fact]
	public void BloodScreenFlashesEveryThreeSecondsWhileHealthIsUnderHalf()
	{
		s = GamePlayScene.Load(2);
		s.StartLevel();
		// 60 is above half of the full 100, so no blood shows; 40 below half shows it at once.
		Constants.playerTotalHealth = 60f;
		Host.RunFor(4f);
		Assert.False(s.Blood.activeSelf);
		Constants.playerTotalHealth = 40f;
		Host.Step();
		Assert.True(s.Blood.activeSelf);
		// "Firing bullet new" is logged at the first flash. It is not logged again within 2.9 s,
		// and a second time by 3.1 s, which gives the three-second period.
		Assert.Equal(1, Logged("Firing bullet new"));
		Host.RunFor(2.9f);
		Assert.Equal(1, Logged("Firing bullet new"));
		Host.RunFor(0.2f);
		Assert.Equal(2, Logged("Firing bullet new"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseStopsTheGameResumeGoesOnAndRetryReloadsTheScene()
	{
		s = GamePlayScene.Load(2);
		s.StartLevel();
		s.Tap("PauseButton");
		Assert.True(s.PausedLayer.activeSelf && Constants.isGamePaused);
		Assert.False(s.PlayButtons.activeSelf || s.PauseBtn.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0 the remaining time does not change during a second of stepping.
		float left = Constants.targetTime;
		Host.RunFor(1f);
		Assert.Equal(left, Constants.targetTime);
		s.Tap("ResumeButton");
		Assert.False(s.PausedLayer.activeSelf || Constants.isGamePaused);
		Assert.True(s.PlayButtons.activeSelf && s.PauseBtn.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		s.Tap("PauseButton");
		// Retry loads GamePlayScene again. The load log then appears twice, Current is a new
		// instance and timeScale is back to 1.
		s.Tap("RetryButton");
		Assert.Equal(2, Logged("[scene] GamePlayScene loaded"));
		Assert.NotSame(s, GamePlayScene.Current);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void KillTargetReachedUnlocksTheNextLevelAndShowsTheCompletionLayer()
	{
		// The unlocked count equals the level played, so completing level 4 raises it to 5.
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 4);
		s = GamePlayScene.Load(4);
		s.StartLevel();
		Constants.NoOfEnemiesDestroyed = 6;
		// Completion is flagged in the same frame, but the completion layer appears only after a
		// short delay, under 0.2 s here.
		Host.Step();
		Assert.True(Constants.IsLevelCompleted);
		Assert.False(s.PlayButtons.activeSelf || s.PauseBtn.activeSelf || s.CompleteLayer.activeSelf);
		Host.RunFor(0.2f);
		Assert.True(s.CompleteLayer.activeSelf && Constants.isGamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(5, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		s.Tap("NextButton");
		Assert.Equal("LevelSelectionNew", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelWithAnEndingPlaysItFirstAndAnOlderLevelUnlocksNothing()
	{
		// Level 2 is below the 5 already unlocked, so the count stays at 5.
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 5);
		s = GamePlayScene.Load(2);
		s.StartLevel();
		Constants.NoOfEnemiesDestroyed = 1;
		Host.Step();
		// Level 2 first plays the prisoner running, seen through animation camera 1. The
		// completion layer appears between 3.8 and 4.2 s.
		Assert.True(s.Prisoner.GetComponent<hoMove>().enabled && s.Prisoner.GetComponent<Animation>().IsPlaying("Run"));
		Assert.True(s.AnimCameras[1].activeSelf);
		Host.RunFor(3.8f);
		Assert.False(s.CompleteLayer.activeSelf);
		Host.RunFor(0.4f);
		Assert.True(s.CompleteLayer.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(5, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		s.Tap("HomeButton");
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LastLevelCompletedAsTheNewestUnlocksNoLevelPastIt()
	{
		// With 10 unlocked, finishing level 10 leaves the count at 10. The 8.5 s cover its ending.
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 10);
		s = GamePlayScene.Load(10);
		s.StartLevel();
		Constants.NoOfEnemiesDestroyed = Constants.TargetNoOfLevelEnemies;
		Host.RunFor(8.5f);
		Assert.True(s.CompleteLayer.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HealthAtZeroEndsTheGameAndHomeGoesToTheMenu()
	{
		s = GamePlayScene.Load(3);
		s.StartLevel();
		// Health at 0 ends the game within one frame.
		Constants.playerTotalHealth = 0f;
		Host.Step();
		Assert.True(s.GameOverLayer.activeSelf && s.Blood.activeSelf && Constants.isGameOver);
		Assert.False(s.PlayButtons.activeSelf || s.PauseBtn.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		s.Tap("HomeButton");
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelFivePrisonerFallsAndTheGameIsOverTwoSecondsLater()
	{
		s = GamePlayScene.Load(5);
		s.StartLevel();
		// On level 5 the prisoner is replaced by a ragdoll clone. Time keeps running until the
		// game over layer appears 2 s later.
		Constants.playerTotalHealth = -1f;
		Host.Step();
		Assert.False(s.Prisoner.activeSelf);
		Assert.True(s.Prisoner.transform.GetChild(4).gameObject.activeSelf);
		Assert.True(GameObject.Find("PrisonerRagdoll(Clone)").transform.GetChild(0).gameObject.activeSelf);
		Host.RunFor(1.9f);
		Assert.False(s.GameOverLayer.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.RunFor(0.2f);
		Assert.True(s.GameOverLayer.activeSelf && Constants.isGameOver);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void MusicAndGunSoundsFollowTheSavedSettings(int on)
	{
		// 1 turns music and gun sounds on, and 0 turns them off.
		PlayerPrefs.SetInt(Constants.GAME_MUSIC, on);
		PlayerPrefs.SetInt(Constants.GAME_SOUNDS, on);
		s = GamePlayScene.Load(2);
		Assert.Equal(on == 1, s.SoundManager.GetComponent<AudioSource>().isPlaying);
		s.StartLevel();
		s.SniperGun.SendMessage("Fire");
		Assert.Equal(on == 1, Host.SoundsPlayed.Contains("SniperShot"));
		Assert.DoesNotContain("Reload", Host.SoundsPlayed);
		// The reload sound follows the shot within 1.1 s, not at once.
		Host.RunFor(1.1f);
		Assert.Equal(on == 1, Host.SoundsPlayed.Contains("Reload"));
		Assert.Empty(Host.Errors);
	}
}
