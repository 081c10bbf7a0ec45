// Menus: main menu start and taps, level selection, level grid, mission select. Each screen
// is built as its scene would hold it; uGUI buttons are wired to the scripts' public methods.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// BuildMainMenu spaces these 2 units apart from x −5 (−5, −3, −1, 1, 3, 5), so each tap lands
	/// on exactly one button.
	/// </summary>
	static readonly string[] MenuButtons = { "PlayButton", "SoundButton", "MusicButton", "RateButton", "MoreApps", "yes" };

	/// <summary>
	/// MainCam is tagged MainCamera, which is what TapMenu reaches through Camera.main.
	/// </summary>
	static void BuildMainMenu()
	{
		GameObject menu = new GameObject("MainMenu");
		menu.AddComponent<AudioSource>().clip = Clip("MenuMusic");
		menu.AddComponent<MainMenuScript>().MainCam = NewCamera("MainCam", "MainCamera");
		for (int i = 0; i < MenuButtons.Length; i++) NewButton(MenuButtons[i], -5f + 2f * i);
	}

	/// <summary>
	/// Looked up on every use, because each scene load builds a new MainMenu object.
	/// </summary>
	static AudioSource MenuMusic { get { return GameObject.Find("MainMenu").GetComponent<AudioSource>(); } }
	static void TapMenu(string tag) { Host.TapOn(Camera.main, GameObject.FindWithTag(tag)); }

	/// <summary>
	/// The parent is set before SetActive(false), so an inactive child stays off while its parent
	/// is active.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The listener is the script method passed in, so clicking the button runs that method.
	/// </summary>
	static Button UiButton(GameObject parent, string name, UnityAction onClick)
	{
		Button button = Child(parent, name).AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	[Fact]
	public void MainMenuStartRestoresTimeStartsAdsDefaultsUnlocksAndPlaysMusic()
	{
		Host.RegisterScene("MainMenuScene", BuildMainMenu);
		// Time is frozen before the load, so the assertion after it shows that starting the menu
		// sets timeScale back to 1.
		Time.timeScale = 0f;
		Host.LoadScene("MainMenuScene");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("AdMob stand-in: ads started (none shown)", Host.Log);
		// With an empty prefs file, start writes 1 for unlocked levels, music and sounds.
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.GAME_MUSIC));
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.GAME_SOUNDS));
		Assert.True(MenuMusic.isPlaying);
		Assert.Equal(new[] { "MenuMusic" }, Host.SoundsPlayed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MainMenuTapsActOnReleaseOverTheirButtons()
	{
		Host.RegisterScene("MainMenuScene", BuildMainMenu);
		Host.LoadScene("MainMenuScene");
		int logged = Host.Log.Count;
		// A tap at (5, 5) hits no button, so nothing may be logged.
		Host.Tap(new Vector2(5f, 5f));
		Assert.Equal(logged, Host.Log.Count);

		// Each tap flips the setting between 1 and 0; the music tap also stops or restarts the
		// menu's AudioSource.
		TapMenu("SoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.GAME_SOUNDS));
		TapMenu("SoundButton");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.GAME_SOUNDS));
		TapMenu("MusicButton");
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.GAME_MUSIC));
		Assert.False(MenuMusic.isPlaying);
		TapMenu("MusicButton");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.GAME_MUSIC));
		Assert.True(MenuMusic.isPlaying);

		TapMenu("RateButton");
		TapMenu("MoreApps");
		Assert.Equal(new[] { AdNetwork.rateUsLink(), AdNetwork.moreAppsLink() }, Host.OpenedUrls);
		Assert.False(Host.QuitRequested);
		TapMenu("yes");
		Assert.True(Host.QuitRequested);

		// Play acts on release: two frames after MouseDown the scene is unchanged, and it loads
		// only after MouseUp.
		Camera cam = Camera.main;
		Vector2 play = Host.ScreenPointOf(cam, GameObject.FindWithTag("PlayButton"));
		Host.MouseDown(play);
		Host.Step(2);
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Host.MouseUp(play);
		Host.Step(2);
		Assert.Equal("LevelSelectionNew", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SettingsTurnedOffStayOffAtTheNextStartOfTheMenu()
	{
		Host.RegisterScene("MainMenuScene", BuildMainMenu);
		Host.LoadScene("MainMenuScene");
		TapMenu("SoundButton");
		TapMenu("MusicButton");

		Host.PlayerPrefsPath = Host.PlayerPrefsPath; // read the settings back from the file
		Host.SoundsPlayed.Clear();
		Host.LoadScene("MainMenuScene");
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.GAME_SOUNDS));
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.GAME_MUSIC));
		Assert.False(MenuMusic.isPlaying);
		// With music saved as 0, loading the menu plays nothing at all.
		Assert.Empty(Host.SoundsPlayed);

		// The menu read them as off, so a tap turns each on again.
		TapMenu("SoundButton");
		TapMenu("MusicButton");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.GAME_SOUNDS));
		Assert.True(MenuMusic.isPlaying);
	}

	/// <summary>
	/// Keeps the script and its four buttons so the test can click them directly.
	/// </summary>
	class LevelScreen { public LevelSelection Script; public Button Far, Back, Select, Home; }

	/// <summary>
	/// Three levels with 1x1 sprites; the loading image starts inactive, and each button calls the
	/// matching public method.
	/// </summary>
	static LevelScreen BuildLevelSelection()
	{
		LevelScreen s = new LevelScreen();
		GameObject canvas = new GameObject("Canvas");
		LevelSelection script = s.Script = canvas.AddComponent<LevelSelection>();
		script.Levels = new Sprite[3];
		for (int i = 0; i < 3; i++) script.Levels[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
		script.sp = Child(canvas, "Picture").AddComponent<Image>();
		script.LevelNo = Child(canvas, "LevelNo").AddComponent<Text>();
		script.loadingIMg = Child(canvas, "Loading", false);
		script.LockBtn = Child(canvas, "Lock");
		s.Select = UiButton(canvas, "Select", script.GamePlay);
		script.SelectBtn = s.Select.gameObject;
		s.Far = UiButton(canvas, "Forward", script.FarwardPressed);
		script.farBtn = s.Far.gameObject;
		s.Back = UiButton(canvas, "Backward", script.BackwardPressed);
		script.BackBtn = s.Back.gameObject;
		s.Home = UiButton(canvas, "Home", script.BackSlect);
		return s;
	}

	[Fact]
	public void LevelSelectionShowsNewestLevelBrowsesAndStartsTheShownLevel()
	{
		// With 2 unlocked, the screen should open on the newest level: text "Level  2", sprite
		// index 1 and levelid 2.
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 2);
		LevelScreen s = null;
		Host.RegisterScene("LevelSelectionNew", () => s = BuildLevelSelection());
		Host.LoadScene("LevelSelectionNew");
		LevelSelection ls = s.Script;
		Assert.Equal("Level  2", ls.LevelNo.text);
		Assert.Same(ls.Levels[1], ls.sp.overrideSprite);
		Assert.Equal(2, Constants.levelid);
		Assert.False(ls.LockBtn.activeSelf);
		Assert.True(ls.SelectBtn.activeSelf && ls.BackBtn.activeSelf && ls.farBtn.activeSelf);

		// Level 3 is past the 2 unlocked, so the lock shows and both Select and Forward hide.
		Host.Click(s.Far);
		Host.Step();
		Assert.Equal("Level  3", ls.LevelNo.text);
		Assert.Same(ls.Levels[2], ls.sp.overrideSprite);
		Assert.True(ls.LockBtn.activeSelf);
		Assert.False(ls.SelectBtn.activeSelf || ls.farBtn.activeSelf);
		Host.Click(s.Far); // hidden at the last level
		Host.Click(s.Select); // hidden while locked
		Host.Step();
		// Browsing alone moved levelid to the shown level, 3, even though the Select click did
		// nothing.
		Assert.Equal(3, Constants.levelid);

		// Two Back clicks go from 3 to 2 to 1; at level 1 Back hides and the lock goes away.
		Host.Click(s.Back);
		Host.Click(s.Back);
		Host.Step();
		Assert.Equal("Level  1", ls.LevelNo.text);
		Assert.Same(ls.Levels[0], ls.sp.overrideSprite);
		Assert.False(ls.BackBtn.activeSelf || ls.LockBtn.activeSelf);
		Assert.True(ls.farBtn.activeSelf && ls.SelectBtn.activeSelf);

		// Select hides the picture and shows loading; the scene changes between 0.9 and 1.1
		// seconds later.
		Host.Click(s.Select);
		Assert.False(ls.sp.gameObject.activeSelf);
		Assert.True(ls.loadingIMg.activeSelf);
		Host.RunFor(0.9f);
		Assert.Equal("LevelSelectionNew", Host.LoadedScene);
		Host.RunFor(0.2f);
		Assert.Equal("GamePlayScene", Host.LoadedScene);
		Assert.Equal(1, Constants.levelid);

		// Reloading runs the registered builder again, so s refers to the new screen.
		Host.LoadScene("LevelSelectionNew");
		Host.Click(s.Home);
		Host.Step();
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Method names matched to the ten buttons by index; Delegate.CreateDelegate throws if
	/// LevelUnlocking has no method of a given name.
	/// </summary>
	static readonly string[] LevelMethods = { "LevelOne", "LevelTwo", "LevelThree", "LevelFour", "LevelFive", "LevelSix", "LevelSeven", "LevelEight", "LevelNine", "LevelTen" };

	static LevelUnlocking BuildLevelGrid()
	{
		GameObject canvas = new GameObject("Canvas", typeof(AudioSource));
		LevelUnlocking script = canvas.AddComponent<LevelUnlocking>();
		script.ClickSound = Clip("Click");
		script.loadingIMG = Child(canvas, "Loading", false);
		script.LevelButtons = new GameObject[10];
		script.Locks = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			Button b = UiButton(canvas, "Level" + (i + 1), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, LevelMethods[i]));
			script.LevelButtons[i] = b.gameObject;
			script.Locks[i] = Child(b.gameObject, "Lock");
		}
		UiButton(canvas, "Back", script.BackSlect);
		UiButton(canvas, "Mode", script.backbtnfun);
		return script;
	}

	static void ClickLevel(LevelUnlocking grid, int i) { Host.Click(grid.LevelButtons[i].GetComponent<Button>()); }

	[Fact]
	public void LevelGridFirstRunUnlocksOnlyLevelOneWhichStartsWithItsClickSound()
	{
		LevelUnlocking grid = null;
		Host.RegisterScene("LevelSelection", () => grid = BuildLevelGrid());
		Host.LoadScene("LevelSelection");
		// On an empty prefs file the grid writes 1 as the unlocked count, so only index 0 is open.
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Assert.Contains("AdNetwork stand-in: showChartboost asked (no ad shown)", Host.Log);
		Assert.False(grid.Locks[0].activeSelf);
		Assert.True(grid.LevelButtons[0].GetComponent<Button>().enabled);
		for (int i = 1; i < 10; i++)
		{
			Assert.True(grid.Locks[i].activeSelf);
			Assert.False(grid.LevelButtons[i].GetComponent<Button>().enabled);
		}

		// Both the disabled button and a direct call to LevelTwo must leave the scene and the
		// loading image as they were.
		ClickLevel(grid, 1);
		grid.LevelTwo(); // even when called, a locked level does not start
		Host.Step();
		Assert.False(grid.loadingIMG.activeSelf);
		Assert.Equal("LevelSelection", Host.LoadedScene);

		// levelid is set to 5 first, so the assertion shows the click for level one overwrites it
		// with 1.
		Constants.levelid = 5;
		ClickLevel(grid, 0);
		Assert.Equal(new[] { "Click" }, Host.SoundsPlayed);
		Assert.True(grid.loadingIMG.activeSelf);
		Assert.Equal(1, Constants.levelid);
		// Here the scene loads one step after the click, without the delay that LevelSelection
		// has.
		Host.Step();
		Assert.Equal("GamePlayScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelGridWithAllUnlockedStartsEachLevelAndGoesBack()
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 10);
		LevelUnlocking grid = null;
		Host.RegisterScene("LevelSelection", () => grid = BuildLevelGrid());
		// The scene is reloaded on each pass because the previous click left GamePlayScene loaded.
		for (int i = 0; i < 10; i++)
		{
			Host.LoadScene("LevelSelection");
			Assert.False(grid.Locks[i].activeSelf);
			ClickLevel(grid, i);
			Assert.True(grid.loadingIMG.activeSelf);
			Assert.Equal(i + 1, Constants.levelid);
			Host.Step();
			Assert.Equal("GamePlayScene", Host.LoadedScene);
		}
		Host.LoadScene("LevelSelection");
		Host.Click(GameObject.Find("Back").GetComponent<Button>());
		Host.Step();
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Host.LoadScene("LevelSelection");
		Host.Click(GameObject.Find("Mode").GetComponent<Button>());
		Host.Step();
		Assert.Equal("ModeSelection", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Five levels tagged Level1 to Level5 at x −4, −2, 0, 2, 4 and z 10, each with a Lock child;
	/// back sits at x −6 and play at x 6.
	/// </summary>
	static ChangeMissionScript BuildMissionSelect()
	{
		Camera hud = NewCamera();
		GameObject screen = new GameObject("MissionSelect", typeof(AudioSource));
		screen.GetComponent<AudioSource>().clip = Clip("MissionMusic");
		ChangeMissionScript script = screen.AddComponent<ChangeMissionScript>();
		script.HUDCamera = hud;
		script.LoadingView = Child(screen, "Loading", false);
		script.levels = new GameObject("levels");
		for (int i = 1; i <= 5; i++)
		{
			GameObject level = Child(script.levels, "Level" + i);
			level.tag = "Level" + i;
			level.transform.position = new Vector3(-6f + 2f * i, 0f, 10f);
			Child(level, "Lock");
		}
		NewButton("BackToMainMenu", -6f);
		NewButton("PlayIcon", 6f);
		return script;
	}

	[Fact]
	public void MissionSelectOpensUnlockedMissionsAndLoadsWhatIsTapped()
	{
		PlayerPrefs.SetInt(Constants.GAME_MUSIC, 1);
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 3);
		ChangeMissionScript ms = null;
		Host.RegisterScene("ChangeMission", () => ms = BuildMissionSelect());
		Host.LoadScene("ChangeMission");
		Assert.True(ms.audio.isPlaying);
		for (int i = 0; i < 5; i++)
		{
			Transform level = ms.levels.transform.GetChild(i);
			// Levels 4 and 5 keep their lock and have no BoxCollider; the builder adds none, so
			// the colliders on the first three come from the script's start.
			Assert.Equal(i >= 3, level.GetChild(0).gameObject.activeSelf);
			Assert.Equal(i < 3, level.GetComponent<BoxCollider>() != null);
		}

		Host.TapOn(ms.HUDCamera, ms.levels.transform.GetChild(3).gameObject); // locked: nothing to hit
		Assert.False(ms.LoadingView.activeSelf);
		Assert.Equal("ChangeMission", Host.LoadedScene);

		GameObject level2 = ms.levels.transform.GetChild(1).gameObject;
		// MouseDown alone is enough here: one step shows loading and sets moved, and the next
		// loads Level2.
		Host.MouseDown(Host.ScreenPointOf(ms.HUDCamera, level2));
		Host.Step();
		Assert.True(ms.LoadingView.activeSelf && ms.moved);
		Host.Step();
		Assert.Equal("Level2", Host.LoadedScene);

		Host.LoadScene("ChangeMission");
		// With 3 unlocked, the play icon loads Level3, the highest unlocked mission.
		Host.TapOn(ms.HUDCamera, GameObject.FindWithTag("PlayIcon"));
		Assert.Equal("Level3", Host.LoadedScene);

		Host.LoadScene("ChangeMission");
		Host.TapOn(ms.HUDCamera, GameObject.FindWithTag("BackToMainMenu"));
		Assert.Equal("MainMenuScene", Host.LoadedScene);

		// With music turned off, the reloaded screen stays silent; Escape then returns to the main
		// menu.
		PlayerPrefs.SetInt(Constants.GAME_MUSIC, 0);
		Host.LoadScene("ChangeMission");
		Assert.False(ms.audio.isPlaying);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}
}
