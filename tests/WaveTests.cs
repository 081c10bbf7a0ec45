// Wave missions Level2..Level5: mission controllers, tower soldiers, the sniper's tower
// branches, the health bar and the broadcaster, in a mission scene built as the scene holds it.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a mission scene through Host, then steps or runs the clock and checks static
/// Constants, PlayerPrefs, the Host log and the state of the built objects. Several tests set
/// Constants or Time.timeScale before building to show that starting a mission resets them.
/// </summary>
public class WaveTests : GameTest
{
	// Controller, broadcaster, health bar, HUD with its buttons, player, sniper gun and sound
	// manager, and the completion layer waiting above the view.
	static void BuildWave(Type controller)
	{
		// The controller and the sniper gun share this one timer prefab.
		GameObject timer = TimerPrefab();
		Camera hud = NewCamera();
		GameObject player = new GameObject("Player", typeof(MouseLooking));
		player.tag = "Player";
		// x = 100 matches Soldier's default x, so a default soldier at (100, 0, 20) stands
		// straight ahead of the player along +z.
		player.transform.position = new Vector3(100f, 0f, 0f);

		GameObject gc = new GameObject("GameController");
		dynamic c = gc.AddComponent(controller);
		// These layers start inactive, so the tests can tell from activeSelf when the controller
		// shows them.
		c.GameOverLayer = Off("GameOverLayer");
		c.GamePausedLayer = Off("GamePausedLayer");
		c.onScreenBlood = Off("OnScreenBlood");
		c.HudCamera = hud;
		c.Player = player;
		c.prefab_timer = timer;
		c.EnemiesKillsText = new GameObject("KillsText").AddComponent<TextMesh>();
		// The tests find the broadcaster, the completion layer and the health bar with
		// GameObject.Find, so these names must stay as they are.
		new GameObject("Broadcaster", typeof(EventBroadcaster));
		// The wave-complete test expects the layer to stay at this y of 6 for a while and then
		// settle at 0.
		new GameObject("LevelCompleteLayer").transform.position = new Vector3(0f, 6f, 10f);
		GameObject bar = new GameObject("HealthBar");
		// The bar scales itself, so tests read localScale from the same object they find by name.
		bar.AddComponent<HealthBarManager>().HealthBar = bar;

		GameObject hudObject = new GameObject("HUD", typeof(PauseScript), typeof(PauseOrGameOverLayerScript));
		hudObject.GetComponent<PauseScript>().HudCamera = hud;
		PauseOrGameOverLayerScript layer = hudObject.GetComponent<PauseOrGameOverLayerScript>();
		layer.GameController = gc;
		layer.HUDCamera = hud;
		string[] buttons = { "PauseButton", "ResumeButton", "RetryButton", "HomeButton" };
		// The buttons get x = -3 + 2i, which gives -3, -1, 1 and 3, so they sit 2 m apart. TapHud
		// finds each one with FindWithTag, so these names also serve as tags.
		for (int i = 0; i < buttons.Length; i++) NewButton(buttons[i], -3f + 2f * i);

		SoundManagerScript sound = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManagerScript>();
		sound.SniperGunSound = Clip("SniperShot");
		sound.ReloadSound = Clip("Reload");
		GunFireScriptSniper gun = new GameObject("SniperGun", typeof(Animation)).AddComponent<GunFireScriptSniper>();
		// The sniper animations are taken from the Animation component added with the gun object.
		gun.Anim = new GunFireScriptSniper.SniperGunAnimations { Bolt = Anim("Bolt"), Idle = Anim("GunIdle"), Shoot = Anim("Shoot") };
		gun.prefab_timer = timer;
		gun.BloodSplatter = Host.Prefab("Blood");
		// One hole prefab fills both hole fields.
		gun.HolesPrefab = gun.HolesPrefab1 = Host.Prefab("Hole");
		gun.Bullet_prefab = Host.Prefab("Bullet");
		gun.Spawner = new GameObject("Spawner");
		gun.ZoomView = new GameObject("ZoomView");
		gun.playButtons = new GameObject("PlayButtons");
		gun.gameZoomImage = new GameObject("ZoomImage");
		gun.PauseBtn = new GameObject("PauseBtn");
		gun.PlayerCamera = NewCamera("PlayerCamera", "MainCamera");
		// An eye height of 1.75 matches the y of the soldier's head part, so a shot straight ahead
		// along +z meets the head collider. The body-shot test lowers the camera to 1 to hit the
		// body box instead.
		gun.PlayerCamera.transform.position = new Vector3(100f, 1.75f, 0f);
	}

	/// <summary>
	/// Returns a named object that is already inactive.
	/// </summary>
	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// A tower soldier 20 m in front of the player, with head and body colliders and two kill cameras.
	static EnemySoldierTowers Soldier(bool firing, float health = 20f, float x = 100f)
	{
		GameObject go = new GameObject("TowerSoldier", typeof(Animation));
		go.transform.position = new Vector3(x, 0f, 20f);
		EnemySoldierTowers s = go.AddComponent<EnemySoldierTowers>();
		s.anim = new EnemySoldierTowers.Anim
		{
			IDLE = Anim("Idle"), FireAnimations = new[] { Anim("Fire") },
			DeathAnimations = new[] { Anim("Death0"), Anim("Death1"), Anim("Death2"), Anim("Death3") }
		};
		s.prefab_timer = TimerPrefab();
		s.isStartFiring = firing;
		s.SoldierHealth = health;
		// Kill cameras go on collider-less parts (height 0). They start inactive, and KillCameras
		// counts how many were switched on.
		s.CivilFighterCamera = Part(go, "KillCamera", 0f, 0f).AddComponent<Camera>();
		s.CivilFighterCamera1 = Part(go, "KillCamera1", 0f, 0f).AddComponent<Camera>();
		s.CivilFighterCamera2 = Part(go, "KillCamera2", 0f, 0f).AddComponent<Camera>();
		s.CivilFighterCamera.gameObject.SetActive(false);
		s.CivilFighterCamera1.gameObject.SetActive(false);
		s.CivilFighterCamera2.gameObject.SetActive(false);
		// In the soldier's frame the head box spans y 1.6 to 1.9 and the body box spans 0.45 to
		// 1.55, so the two boxes do not overlap.
		Part(go, "EnemySoldierTowersHead", 1.75f, 0.3f);
		Part(go, "EnemySoldierTowers", 1f, 1.1f);
		return s;
	}

	/// <summary>
	/// Only a part with a positive height is tagged with its name and gets a 0.5 m-wide box
	/// collider of that height. The others are bare, untagged children.
	/// </summary>
	static GameObject Part(GameObject parent, string tag, float y, float height)
	{
		GameObject go = new GameObject(tag);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(0f, y, 0f);
		if (height > 0f)
		{
			go.tag = tag;
			go.AddComponent<BoxCollider>().size = new Vector3(0.5f, height, 0.5f);
		}
		return go;
	}

	/// <summary>
	/// GetComponent&lt;MonoBehaviour&gt; returns the first MonoBehaviour on GameController, which
	/// in BuildWave is the level controller. The dynamic result lets tests read its fields whatever
	/// its level type.
	/// </summary>
	static dynamic Controller { get { return GameObject.Find("GameController").GetComponent<MonoBehaviour>(); } }
	static string KillsShown { get { return GameObject.Find("KillsText").GetComponent<TextMesh>().text; } }
	static int KillCameras(EnemySoldierTowers s) { return Array.FindAll(new[] { s.CivilFighterCamera, s.CivilFighterCamera1, s.CivilFighterCamera2 }, c => c.gameObject.activeSelf).Length; }
	/// <summary>
	/// This is true while any one of the four death clips is playing.
	/// </summary>
	static bool Dying(EnemySoldierTowers s) { return Array.Exists(s.anim.DeathAnimations, a => s.animation.IsPlaying(a.name)); }
	/// <summary>
	/// This looks up an object named HudCamera, so the scene must contain one.
	/// </summary>
	static void TapHud(string tag) { Host.TapOn(GameObject.Find("HudCamera").GetComponent<Camera>(), GameObject.FindWithTag(tag)); }

	[Theory]
	[InlineData(typeof(GameControllerLevel2), 2, 12)]
	[InlineData(typeof(GameControllerLevel3), 3, 15)]
	[InlineData(typeof(GameControllerLevel4), 4, 20)]
	[InlineData(typeof(GameControllerLevel5), 5, 25)]
	public void MissionStartFillsHealthAndShowsKillsOutOfTheTarget(Type controller, int level, int target)
	{
		// These values are deliberately wrong for a fresh mission: low health, both end flags set
		// and the clock stopped. One step later the controller must have put back 99, false and 1.
		Constants.PlayerHealth = 10f;
		Constants.isGameOver = Constants.IsLevelCompleted = true;
		Time.timeScale = 0f;
		Host.Build(() => BuildWave(controller));
		Host.Step();
		Assert.Equal(99f, Constants.PlayerHealth);
		Assert.Equal(target, (int)Controller.TargetNoOfLevelEnemies);
		Assert.Equal(level, Constants.LevelCount);
		Assert.False(Constants.isGameOver || Constants.IsLevelCompleted);
		Assert.Equal(1f, Time.timeScale);
		// The kills text reads "kills/target", e.g. "0/12" for Level2.
		Assert.Equal("0/" + target, KillsShown);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FiringTowerSoldierFacesThePlayerAndTakesOneHealthASecondShrinkingTheBar()
	{
		EnemySoldierTowers s = null, idle = null;
		// The second soldier is 10 m to the side and is built not firing.
		Host.Build(() => { BuildWave(typeof(GameControllerLevel2)); s = Soldier(true); idle = Soldier(false, 20f, 110f); });
		Host.RunFor(3.1f);
		// Running 3.1 s at one health a second takes 99 down to 96. The bar's x scale is the share
		// of health left, 1 - 3/99 ≈ 0.9697.
		Assert.Equal(96f, Constants.PlayerHealth);
		Assert.Equal(1f - 3f / 99f, GameObject.Find("HealthBar").transform.localScale.x, 4);
		// The soldier is at z 20 and the player at z 0, so facing the player means forward equals
		// Vector3.back.
		Assert.True(Vector3.Distance(s.transform.forward, Vector3.back) < 1e-3f);
		Assert.True(s.animation.IsPlaying("Fire"));
		Assert.True(idle.animation.IsPlaying("Idle"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeadshotsTakeTenEachAndTheKillingOneShowsAKillCameraInSlowMotionAndCountsOnce()
	{
		EnemySoldierTowers s = null;
		Host.Build(() => { BuildWave(typeof(GameControllerLevel2)); s = Soldier(true); });
		GunFireScriptSniper gun = GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>();
		Host.RunFor(1.05f);
		// This headshot takes 20 to 10, which is not yet a kill.
		gun.SendMessage("Fire");
		Assert.Equal(10f, s.SoldierHealth);
		Assert.False(s.isDestroyed);
		Host.RunFor(1.05f);
		gun.SendMessage("Fire");
		Assert.True(s.isDestroyed);
		Assert.True(Dying(s));
		Assert.Equal(1, KillCameras(s));
		// The killing headshot drops the clock to 0.3 and hides the zoom view while a single kill
		// camera shows.
		Assert.Equal(0.3f, Time.timeScale);
		Assert.False(gun.ZoomView.activeSelf);
		Host.Step(2);
		// The controller counts the kill exactly once, even after two more steps.
		Assert.Equal(1, (int)Controller.NoOfEnemiesDestroyed);
		Assert.True(Dying(s));
		// After 3.4 s more the soldier is gone, the clock is back at 1, the zoom view returns and
		// the text reads 1/12.
		Host.RunFor(3.4f);
		Assert.True(s == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gun.ZoomView.activeSelf);
		Assert.Equal("1/12", KillsShown);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BodyShotKillsWithoutKillCameraOrSlowMotionAndIsRemovedFiveSecondsLater()
	{
		EnemySoldierTowers s = null;
		Host.Build(() => { BuildWave(typeof(GameControllerLevel3)); s = Soldier(true, 10f); });
		GunFireScriptSniper gun = GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>();
		// At y 1 the line of fire meets the body box (0.45 to 1.55) rather than the head. With
		// health 10, a single body shot kills.
		gun.PlayerCamera.transform.position = new Vector3(100f, 1f, 0f);
		Host.RunFor(1.05f);
		gun.SendMessage("Fire");
		Assert.True(s.isDestroyed);
		Assert.Equal(0, KillCameras(s));
		Assert.Equal(1f, Time.timeScale);
		Host.RunFor(4.9f);
		Assert.True(Dying(s));
		// 98 is one hit below 99. That hit landed in the first 1.05 s, and no hit follows the
		// kill.
		Assert.Equal(98f, Constants.PlayerHealth);
		// The soldier is still dying at 4.9 s after the kill and gone by 5.1 s.
		Host.RunFor(0.2f);
		Assert.True(s == null);
		Assert.Equal("1/15", KillsShown);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(2, 3)]
	[InlineData(4, 4)]
	public void WaveCompleteUnlocksTheNextMissionIfNewestSlidesTheLayerInAndStopsTheGame(int unlocked, int after)
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, unlocked);
		Host.Build(() => BuildWave(typeof(GameControllerLevel2)));
		Host.Step();
		EventBroadcaster broadcaster = GameObject.Find("Broadcaster").GetComponent<EventBroadcaster>();
		// Twelve kills is Level2's target.
		for (int i = 0; i < 12; i++) broadcaster.EnemyDestroyed();
		Host.Step();
		Assert.Equal(after, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED));
		Transform layer = GameObject.Find("LevelCompleteLayer").transform;
		// The layer holds at y 6 for the first 1.2 s and has reached 0 by 2.4 s.
		Host.RunFor(1.2f);
		Assert.Equal(6f, layer.position.y);
		Host.RunFor(1.2f);
		Assert.Equal(0f, layer.position.y, 3);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Constants.isGamePaused);
		Assert.Equal("12/12", KillsShown);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseResumeGameOverRetryAndHomeThroughTheHudButtons()
	{
		// The main menu registers a null builder, so loading it leaves an empty scene.
		Host.RegisterScene("Level2", () => { BuildWave(typeof(GameControllerLevel2)); Soldier(true); });
		Host.RegisterScene("MainMenuScene", null);
		Host.LoadScene("Level2");
		TapHud("PauseButton");
		Assert.True(Controller.GamePausedLayer.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		TapHud("ResumeButton");
		Assert.False(Controller.GamePausedLayer.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Constants.PlayerHealth = 0.5f; // what 98 hits leave; the next one ends the game
		// The soldier's next hit within 1.05 s takes health below zero and ends the game.
		Host.RunFor(1.05f);
		Assert.True(Controller.GameOverLayer.activeSelf);
		Assert.True(Controller.onScreenBlood.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		TapHud("RetryButton");
		// Retry reloads Level2, so its load appears twice in the log.
		Assert.Equal(2, Host.Log.FindAll(l => l == "[scene] Level2 loaded").Count);
		Assert.False(Controller.GameOverLayer.activeSelf);
		// The rebuilt mission restores full health and the running clock.
		Assert.Equal(99f, Constants.PlayerHealth);
		Assert.Equal(1f, Time.timeScale);
		GameObject.Find("Broadcaster").GetComponent<EventBroadcaster>().EnemyDestroyed();
		Assert.Single(Host.Log.FindAll(l => l.StartsWith("Enemies Destroyed"))); // the old controller left

		TapHud("PauseButton");
		// Home is tapped from the pause layer and loads the main menu.
		TapHud("HomeButton");
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(typeof(GameControllerLevel2), "Level2")]
	[InlineData(typeof(GameControllerLevel3), "Level3")]
	[InlineData(typeof(GameControllerLevel4), "Level4")]
	[InlineData(typeof(GameControllerLevel5), "Level5")]
	public void HealthAtZeroEndsTheMissionAndReloadRestartsTheSameMission(Type controller, string scene)
	{
		Host.RegisterScene(scene, () => BuildWave(controller));
		Host.LoadScene(scene);
		// One step at zero health shows the game-over layer. GameReload then has to load the same
		// scene again.
		Constants.PlayerHealth = 0f;
		Host.Step();
		Assert.True(Controller.GameOverLayer.activeSelf);
		Controller.GameReload();
		Host.Step();
		Assert.Equal(scene, Host.LoadedScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BroadcasterWithNoListenersRelaysHitsAndKillsWithoutError()
	{
		EnemySoldierTowers s = null;
		// With no controller or health bar in the scene, the broadcaster's events reach no
		// listener.
		Host.Build(() => { new GameObject("Player").tag = "Player"; new GameObject("Broadcaster", typeof(EventBroadcaster)); s = Soldier(true); });
		Host.RunFor(1.05f);
		// Setting isDestroyed directly makes the soldier send its destroyed message on the next
		// step.
		s.isDestroyed = true;
		Host.Step();
		Assert.Contains("Enemy Soldier Destroyed Message in Broadcasdt", Host.Log);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BroadcasterRelaysKillsToTheControllerAndHitsToTheHealthBarWhichHidesAfterGameOver()
	{
		Host.Build(() => BuildWave(typeof(GameControllerLevel5)));
		Host.Step();
		EventBroadcaster broadcaster = GameObject.Find("Broadcaster").GetComponent<EventBroadcaster>();
		Transform bar = GameObject.Find("HealthBar").transform;
		broadcaster.EnemyDestroyed();
		broadcaster.SoldierBulletCollidePlayer();
		Assert.Equal(1, (int)Controller.NoOfEnemiesDestroyed);
		// A hit event shrinks the bar by 1/99 at once, even though it leaves
		// Constants.PlayerHealth untouched.
		Assert.Equal(1f - 1f / 99f, bar.localScale.x, 4);
		Host.Step();
		Assert.Equal(1f, bar.localScale.x); // health is still full
		// Negative health ends the game on the next step, after which a hit hides the bar.
		Constants.PlayerHealth = -1f;
		Host.Step();
		broadcaster.SoldierBulletCollidePlayer();
		Assert.False(bar.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
