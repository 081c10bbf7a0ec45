// Shared builder of GamePlayScene, the scene of the sniper levels 1..10: the objects that
// GameControllerlevel1, Fading, the HUD scripts, the sniper gun and the sound manager find by name or
// tag or hold in fields. The HUD camera sits at the origin looking along +z, with the HUD buttons
// (tagged boxes) 10 units in front of it; the world (PlayerPositions, Player) lies 100 units below,
// out of the HUD's rays. Objects the tests need are fields; the rest are found by name.
using UnityEngine;

public class GamePlayScene
{
	/// <summary>The scene last built; a reload (Retry) builds a new one.</summary>
	public static GamePlayScene Current;

	public GameControllerlevel1 Controller;
	public Fading Fading;
	public Camera Hud, PlayerCamera;
	public GameObject Player, MainCamera, PlayerPositions, SniperGun, SoundManager, Prisoner;
	public GameObject PlayButtons, PauseBtn, ObjectiveScreen, Objective, PausedLayer, GameOverLayer, CompleteLayer, Blood;
	public GameObject HealthBar, CrossHairSmall, CrossHairLarge;
	/// <summary>
	/// Index i holds level i + 1: Levels[0] is Level1 and AnimCameras[9] is AnimCamera10. Make
	/// creates all ten of each, inactive.
	/// </summary>
	public GameObject[] Levels = new GameObject[10], AnimCameras = new GameObject[10];
	public TextMesh KillsText, TimeText;

	/// <summary>Registers GamePlayScene and loads it for the level, running its first frame.</summary>
	public static GamePlayScene Load(int levelid)
	{
		// Set before the scene is registered and loaded, so the level is already in place when
		// Make and the scene's first frame run.
		Constants.levelid = levelid;
		// The builder assigns Current before Make fills it in, and Load returns Current after
		// LoadScene, so the caller gets the scene this load built.
		Host.RegisterScene("GamePlayScene", () => { Current = new GamePlayScene(); Current.Make(); });
		Host.LoadScene("GamePlayScene");
		return Current;
	}

	/// <summary>Plays the intro (5 s fade out, 1 s, 3 s fade in) and taps OK on the objective.</summary>
	public void StartLevel()
	{
		// The intro's 5 + 1 + 3 seconds make 9 s; the extra 0.2 s leaves a margin before OK is
		// tapped.
		Host.RunFor(9.2f);
		Tap("OKButton");
	}

	/// <summary>Taps the active HUD button with this tag.</summary>
	public void Tap(string tag) { Host.TapOn(Hud, GameObject.FindWithTag(tag)); }

	/// <summary>
	/// The object is parented before SetActive, and SetParent keeps the world pose. A new child
	/// therefore stays at the world origin, whatever its parent's pose, until a position is set.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, params System.Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each button is a unit BoxCollider at (x, 0, 10), two units from its neighbours, so a ray
	/// through one centre misses the others. Retry at 2 and Home at 4 recur at the same spot in
	/// several layers, but Physics skips colliders under an inactive parent, so only the showing
	/// layer's copy is hit.
	/// </summary>
	static GameObject Button(string tag, float x, GameObject parent)
	{
		GameObject go = Obj(tag, parent, true, typeof(BoxCollider));
		go.tag = tag;
		go.transform.position = new Vector3(x, 0f, 10f);
		return go;
	}

	static AnimationClip Clip(string name) { return new AnimationClip { name = name }; }
	/// <summary>
	/// 44100 samples at 44100 Hz on one channel, not streamed, make a one-second mono clip.
	/// </summary>
	static AudioClip Sound(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

	void Make()
	{
		// The same Timer prefab is later given to both the sniper gun and the controller as
		// prefab_timer.
		GameObject timer = Host.Prefab("Timer");
		timer.AddComponent<Timer>();
		// Built first, so its Start turns "Main Camera" off before Fading looks up the MainCamera tag.
		GameObject gc = Obj("GameController");
		Controller = gc.AddComponent<GameControllerlevel1>();

		Hud = Obj("HudCamera", null, true, typeof(Camera)).GetComponent<Camera>();
		GameObject hud = Obj("HUD");
		// Starts inactive, so Tap cannot find the Striker or ZoomButton inside it until
		// PlayButtons is activated.
		PlayButtons = Obj("PlayButtons", hud, false);
		Button("Striker", -8f, PlayButtons);
		Button("ZoomButton", -6f, PlayButtons);
		GameObject zoomImage = Obj("GameZoomImage", PlayButtons);
		PauseBtn = Button("PauseButton", -4f, hud);
		GameObject joyStick = Obj("JoyStickButton", hud, false);
		ObjectiveScreen = Obj("ObjectiveScreen", hud, false);
		Button("OKButton", -2f, ObjectiveScreen);
		Objective = Obj("Objective", ObjectiveScreen);
		PausedLayer = Obj("GamePausedLayer", hud, false);
		Button("ResumeButton", 0f, PausedLayer);
		Button("RetryButton", 2f, PausedLayer);
		Button("HomeButton", 4f, PausedLayer);
		GameOverLayer = Obj("GameOverLayer", hud, false);
		Button("RetryButton", 2f, GameOverLayer);
		Button("HomeButton", 4f, GameOverLayer);
		CompleteLayer = Obj("LevelCompleteLayer", hud, false);
		Button("HomeButton", 4f, CompleteLayer);
		Button("NextButton", 6f, CompleteLayer);
		Blood = Obj("OnScreenBlood", hud, false, typeof(MeshRenderer));
		CrossHairSmall = Obj("CrossHairSmall", hud);
		CrossHairLarge = Obj("CrossHairLarge", hud, false);
		GameObject healthBase = Obj("HealthBarBase", hud, true, typeof(SpriteRenderer));
		HealthBar = Obj("HealthBar", hud, true, typeof(SpriteRenderer));
		HealthBar.AddComponent<HealthBarManagerhostage>();
		KillsText = Obj("EnemiesKillsText", hud, true, typeof(TextMesh)).GetComponent<TextMesh>();
		GameObject timeBar = Obj("TimeBar", hud);
		TimeText = Obj("TextMeshTime", hud, true, typeof(TextMesh)).GetComponent<TextMesh>();
		TimeText.gameObject.AddComponent<TimeManagerScript>().TimeText = TimeText;
		GameObject mapBG = Obj("MapBG", hud, false), dotEnemy1 = Obj("dotEnemy1", hud, false);
		GameObject dot1Level9 = Obj("dot1Level9", hud, false), dot2Level9 = Obj("dot2Level9", hud, false);
		Obj("dotSign1Level9", hud);
		GameObject indication2 = Obj("indication2", hud, false);

		PlayerPositions = Obj("PlayerPositions");
		for (int i = 0; i < 10; i++)
		{
			GameObject spot = Obj("PlayerPosition" + (i + 1), PlayerPositions);
			// Spot i sits at x = 10·i, 100 units down, turned 30·i degrees; for example,
			// PlayerPosition4 is at (30, -100, 0) and faces 90 degrees.
			spot.transform.position = new Vector3(i * 10f, -100f, 0f);
			spot.transform.rotation = Quaternion.Euler(0f, i * 30f, 0f);
			Levels[i] = Obj("Level" + (i + 1), null, false);
			AnimCameras[i] = Obj("AnimCamera" + (i + 1), null, false, typeof(Camera));
			// Objective1 to Objective10 go under Objective, all inactive.
			Obj("Objective" + (i + 1), Objective, false);
		}
		Player = Obj("Player");
		Player.AddComponent<MouseLooking>().enabled = false;
		PlayerCamera = Obj("PlayerCamera", Player, true, typeof(Camera)).GetComponent<Camera>();
		PlayerCamera.tag = "MainCamera";
		// A child of PlayerCamera, so the gun moves with the player camera.
		SniperGun = Obj("SniperGun", PlayerCamera.gameObject, true, typeof(Animation), typeof(MeshRenderer));
		GunFireScriptSniper gun = SniperGun.AddComponent<GunFireScriptSniper>();
		gun.Anim = new GunFireScriptSniper.SniperGunAnimations { Bolt = Clip("Bolt"), Idle = Clip("Idle"), Shoot = Clip("Shoot") };
		gun.prefab_timer = timer;
		gun.playButtons = PlayButtons;
		gun.PauseBtn = PauseBtn;
		gun.gameZoomImage = zoomImage;
		gun.ZoomView = Obj("ZoomView", hud);
		gun.PlayerCamera = PlayerCamera;
		gun.Spawner = Obj("Spawner", SniperGun);
		gun.Bullet_prefab = Host.Prefab("Bullet");
		gun.HolesPrefab = Host.Prefab("Holes");
		gun.HolesPrefab1 = Host.Prefab("Holes1");
		gun.BloodSplatter = Host.Prefab("BloodSplatter");

		GameObject character = Obj("Character");
		character.transform.position = new Vector3(0f, -100f, -20f);
		MainCamera = Obj("Main Camera", null, true, typeof(Camera), typeof(SmoothFollow));
		// PlayerCamera also has the MainCamera tag. Camera.main returns the first active, enabled
		// tagged camera it meets, so once Main Camera is switched off, PlayerCamera is the only
		// one it can return.
		MainCamera.tag = "MainCamera";
		// Both follow scripts sit on Main Camera: SmoothFollow from the constructor, and
		// SmoothFollowOld added here, disabled and aimed at Character at (0, -100, -20). The OK
		// button script gets both.
		SmoothFollowOld follow = MainCamera.AddComponent<SmoothFollowOld>();
		follow.target = character.transform;
		follow.enabled = false;
		GameObject mapCamera = Obj("MapCamera", null, false, typeof(Camera));
		GameObject character01 = Obj("Character01"), exportObject = Obj("ExportObject", null, false);
		Obj("Cubelevel8Pos").transform.position = new Vector3(5f, -100f, -30f);
		Obj("PlayerCube1").transform.position = new Vector3(15f, -100f, -30f);

		Prisoner = Obj("Prisoner", null, true, typeof(Animation), typeof(hoMove));
		Prisoner.tag = "Prisoner";
		Prisoner.GetComponent<hoMove>().enabled = false;
		// Five parts: PrisonerPart0 to PrisonerPart3 are active and PrisonerPart4 is inactive.
		for (int i = 0; i < 5; i++) Obj("PrisonerPart" + i, Prisoner, i < 4);
		GameObject ragdoll = Host.Prefab("PrisonerRagdoll");
		// The ragdoll prefab gets an inactive RagdollBlood child before RagdollInstantiate
		// receives it.
		Obj("RagdollBlood", ragdoll, false);
		Prisoner.AddComponent<RagdollInstantiate>().Ragdoll_Prefab = ragdoll;
		GameObject[] movers = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// i = 0 and 1 give Prisoner1Level5 and Prisoner2Level5, and i = 2 gives PlaneLevel7;
			// each one starts with its hoMove disabled.
			movers[i] = Obj(i < 2 ? "Prisoner" + (i + 1) + "Level5" : "PlaneLevel7", null, true, typeof(Animation), typeof(hoMove));
			movers[i].GetComponent<hoMove>().enabled = false;
		}

		SoundManager = Obj("SoundManager", null, true, typeof(AudioSource));
		SoundManager.GetComponent<AudioSource>().clip = Sound("Music");
		SoundManagerScript sounds = SoundManager.AddComponent<SoundManagerScript>();
		sounds.SniperGunSound = Sound("SniperShot");
		sounds.ReloadSound = Sound("Reload");
		Obj("Broadcaster").AddComponent<EventBroadcaster>();

		GameObject fade = Obj("Fading", null, true, typeof(MeshRenderer));
		fade.GetComponent<MeshRenderer>().material.color = Color.black;
		Fading = fade.AddComponent<Fading>();
		Fading.ObjScreen = ObjectiveScreen;
		Fading.playButtons = PlayButtons;
		Fading.Objective = Objective;
		Fading.AnimCamera = AnimCameras;
		// Ten entries, one per level, all set to 1.
		Fading.timeArray = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

		ZoomButtonScript zoom = hud.AddComponent<ZoomButtonScript>();
		zoom.HudCamera = Hud;
		zoom.PlayerCamera = PlayerCamera;
		zoom.CrossHairSmall = CrossHairSmall;
		zoom.CrossHairLarge = CrossHairLarge;
		zoom.GunRender = SniperGun.GetComponent<MeshRenderer>();
		hud.AddComponent<PauseScript>().HudCamera = Hud;
		hud.AddComponent<FireButtonScript>().HudCamera = Hud;
		PauseOrGameOverLayerScript layers = hud.AddComponent<PauseOrGameOverLayerScript>();
		layers.HUDCamera = Hud;
		layers.GameController = gc;
		CompleteLayer.AddComponent<LevelCompleteLayerScript>().HUDCamera = Hud;
		OKButtonScript ok = hud.AddComponent<OKButtonScript>();
		ok.HudCamera = Hud;
		ok.playButtons = PlayButtons;
		ok.GameController = gc;
		ok.MapBG = mapBG;
		ok.dotEnemy1 = dotEnemy1;
		ok.PauseBtn = PauseBtn;
		ok.JoyStickButton = joyStick;
		ok.SmoothFollowOld = follow;
		ok.SmoothFollow = MainCamera.GetComponent<SmoothFollow>();
		ok.dot1Level9 = dot1Level9;
		// An empty array rather than null.
		ok.EnemySoldiers = new GameObject[0];

		GameControllerlevel1 c = Controller;
		c.GameOverLayer = GameOverLayer;
		c.GamePausedLayer = PausedLayer;
		c.LevelCompletionLayer = CompleteLayer;
		c.onScreenBlood = Blood;
		c.HudCamera = Hud;
		c.Character = character;
		c.Player = Player;
		c.EnemiesKillsText = KillsText;
		c.Levels = Levels;
		c.PlayerCamera = PlayerCamera;
		c.ZooButton = zoom;
		c.Fading = Fading;
		c.prefab_timer = timer;
		// An inactive camera that only the controller holds; no field of this class keeps it.
		c.AnimCamLevel5 = Obj("AnimCamLevel5", null, false, typeof(Camera));
		c.Prisoner1Level5 = movers[0];
		c.Prisoner2Level5 = movers[1];
		c.PlaneLevel7 = movers[2];
		c.HudLayer = hud;
		c.Character01 = character01;
		c.ExportObject = exportObject;
		c.indication2 = indication2;
		c.CarsAnim = new GameObject[] { Obj("Car1", null, false), Obj("Car2", null, false) };
		c.healthBarBase = healthBase;
		c.healthBar = HealthBar;
		// The controller has both pauseBtn and PauseBtn, and both get the same pause button.
		c.pauseBtn = PauseBtn;
		c.TimeBar = timeBar;
		c.JoyStickButton = joyStick;
		c.PlayButtons = PlayButtons;
		c.PauseBtn = PauseBtn;
		c.MainCamera = MainCamera;
		c.MapCamera = mapCamera;
		c.dot2Level9 = dot2Level9;
		// The controller gets the GameObject of the time text, while the TimeManagerScript on that
		// object holds the TextMesh itself.
		c.TextMeshTime = TimeText.gameObject;
	}
}
