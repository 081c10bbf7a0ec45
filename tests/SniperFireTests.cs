// Firing the sniper gun, headshot, body shot, miss, enemies shooting back and
// the level-10 bomber, on the part of GamePlayScene each needs.
using UnityEngine;
using Xunit;

/// <summary>
/// Fields keep the objects Build creates so tests and helpers can reach them. The moving-enemy test
/// builds its own scene instead.
/// </summary>
public class SniperFireTests : GameTest
{
	Camera hud;
	GameObject striker, player, gun, enemy, buttons, pauseBtn, zoomImage;
	GunFireScriptSniper fire;
	CivilFighterEnemyScript fighter;

	/// <summary>
	/// Makes a tagged child at a local offset. A cube collider of side box is added only when box
	/// is above 0, as the head and body hit zones need.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 local, string tag = "Untagged", float box = 0f)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = local;
		if (box > 0) go.AddComponent<BoxCollider>().size = Vector3.one * box;
		return go;
	}

	// The HUD with the Striker, the Player (its camera at (100, 1.7, 0) looking along +z), the gun with
	// its bullet and spawner, the sound manager, and a civil fighter 20 ahead standing at (x, y).
	void Build(float x = 100f, float y = 0f)
	{
		// Sounds are turned on through PlayerPrefs, so the shot and reload clips are played and
		// can be counted.
		PlayerPrefs.SetInt(Constants.GAME_SOUNDS, 1);
		// One timer prefab is shared by the gun and the fighter.
		GameObject timer = TimerPrefab();
		Host.Build(() =>
		{
			hud = NewCamera();
			striker = NewButton("Striker", -3f);
			new GameObject("FireButton").AddComponent<FireButtonScript>().HudCamera = hud;
			player = new GameObject("Player");
			player.tag = "Player";
			player.transform.position = new Vector3(100f, 0f, 0f);
			player.AddComponent<MouseLooking>();
			// With the player at (100, 0, 0), the camera child sits at (100, 1.7, 0).
			GameObject cam = Child(player, "PlayerCamera", new Vector3(0f, 1.7f, 0f));
			SoundManagerScript sound = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManagerScript>();
			sound.SniperGunSound = Clip("shot");
			sound.ReloadSound = Clip("reload");

			gun = new GameObject("SniperGun", typeof(Animation));
			fire = gun.AddComponent<GunFireScriptSniper>();
			fire.Anim = new GunFireScriptSniper.SniperGunAnimations { Bolt = Anim("Bolt"), Idle = Anim("Idle"), Shoot = Anim("Shoot") };
			fire.prefab_timer = timer;
			fire.PlayerCamera = cam.AddComponent<Camera>();
			fire.BloodSplatter = Host.Prefab("Blood");
			fire.HolesPrefab = Host.Prefab("Hole");
			fire.HolesPrefab1 = Host.Prefab("Hole1");
			// The gun is not parented and stays at the origin, so the spawner's local offset is
			// also its world position, just in front of the camera.
			fire.Spawner = Child(gun, "Spawner", new Vector3(100f, 1.5f, 0.5f));
			GameObject bullet = Host.Prefab("Bullet");
			// The bullet gets a small kinematic collider and the head-hit scripts, with its own
			// blood prefab for the head.
			bullet.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
			bullet.AddComponent<Rigidbody>().isKinematic = true;
			bullet.AddComponent<bullethead>();
			bullet.AddComponent<BulletHit>().bloodSplash = Host.Prefab("HeadBlood");
			fire.Bullet_prefab = bullet;
			fire.playButtons = buttons = new GameObject("PlayButtons");
			fire.PauseBtn = pauseBtn = new GameObject("PauseBtn");
			fire.gameZoomImage = zoomImage = new GameObject("ZoomImage");

			enemy = new GameObject("Enemy", typeof(Animation));
			enemy.tag = "EnemySoldier";
			enemy.transform.position = new Vector3(x, y, 20f);
			// The head zone is 0.4 wide at 1.7 and the body zone 0.6 wide at 1 above the feet.
			// With the default x 100 and y 0 the head is at (100, 1.7, 20), on the camera's line.
			// y 0.5 lifts the head to 2.2 and the body box to 1.2–1.8, so the line meets the body,
			// and x 104 misses both.
			Child(enemy, "Head", new Vector3(0f, 1.7f, 0f), "EnemySoldierHead", 0.4f);
			Child(enemy, "Body", new Vector3(0f, 1f, 0f), "EnemySoldierBody", 0.6f);
			EnemySoldierScript soldier = enemy.AddComponent<EnemySoldierScript>();
			soldier.Anim = new EnemySoldierScript.EnemyAnimation { Death = Anim("Death") };
			// Both kill cameras start inactive. The tests expect KillCam1, the one ahead of the
			// enemy, to come on at the kill.
			soldier.Cameras = new[] { Child(enemy, "KillCam0", Vector3.back), Child(enemy, "KillCam1", Vector3.forward) };
			foreach (GameObject c in soldier.Cameras) c.SetActive(false);
			fighter = enemy.AddComponent<CivilFighterEnemyScript>();
			fighter.anim = new CivilFighterEnemyScript.Anim { FireAnimations = Anim("Fire"), IDLE = Anim("Idle") };
			fighter.targetTag = "Player";
			fighter.prefab_timer = timer;
			fighter.MuzzleFlash = Child(enemy, "Muzzle", Vector3.zero);
			fighter.MuzzleFlash.SetActive(false);
		});
	}

	/// <summary>
	/// Counts how many times a sound name was played.
	/// </summary>
	int Count(string sound) { return Host.SoundsPlayed.FindAll(s => s == sound).Count; }

	static void Until(System.Func<bool> done, float seconds)
	{
		// Steps frame by frame until done holds or the given seconds of frame time have passed,
		// then asserts done. A slow condition therefore fails instead of looping.
		for (float t = 0f; t < seconds && !done(); t += Host.FrameTime) Host.Step();
		Assert.True(done());
	}

	void Shoot()
	{
		// Touches the Striker button's screen point for one frame and then lifts all touches.
		Host.SetTouches(Host.NewTouch(Host.ScreenPointOf(hud, striker)));
		Host.Step();
		Host.SetTouches();
	}

	[Fact]
	public void TouchOnStrikerFiresAtMostOnceASecondWithKickSoundsAndAnimations()
	{
		// With x 104 the shot misses. The fighter is held from firing and given a far waypoint to
		// walk to.
		Build(x: 104f);
		fighter.isStartFiring = false;
		hoMove mover = enemy.AddComponent<hoMove>();
		mover.waypoints = new[] { Child(player, "Far", new Vector3(0f, 0f, 500f)).transform };
		// 1.05 s lets the first second pass, since shots come at most once a second.
		Host.RunFor(1.05f);
		Host.SetTouches(Host.NewTouch(Host.ScreenPointOf(hud, striker)));
		// The touch is held for 30 frames yet fires once. The shot starts the fighter firing,
		// halts its walk and kicks the view upward.
		Host.Step(30);
		Host.SetTouches();
		Assert.Contains("Striker Button hit", Host.Log);
		Assert.Equal(1, Count("shot"));
		Assert.True(fighter.isStartFiring);
		Assert.False(mover.enabled);
		Assert.True(player.transform.forward.y > 0.2f);
		Assert.True(gun.GetComponent<Animation>().IsPlaying("Shoot"));
		Assert.Equal(0, Count("reload"));
		// The reload sound and the Bolt animation follow about 0.55 s after the shot, and a fresh
		// touch then fires again.
		Host.RunFor(0.55f);
		Assert.Equal(1, Count("reload"));
		Assert.True(gun.GetComponent<Animation>().IsPlaying("Bolt"));
		Shoot();
		Assert.Equal(2, Count("shot"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HeadshotSendsTheBulletInSlowMotionThenKillsWithTheKillCamera()
	{
		Build();
		Host.RunFor(1.05f);
		// A headshot spawns the bullet, slows time to 0.3, marks the fighter destroyed and hides
		// the play buttons, pause button and zoom image.
		Shoot();
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		Assert.NotNull(bullet);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.True(fighter.isDestroyed);
		Assert.False(buttons.activeSelf || pauseBtn.activeSelf || zoomImage.activeSelf);
		Vector3 start = bullet.transform.position;
		// One frame moves the bullet 0.25 to 0.35 along z.
		Host.Step();
		Assert.InRange(bullet.transform.position.z - start.z, 0.25f, 0.35f);
		// Once the bullet is gone, time is back to 1, head blood is spawned, and the enemy plays
		// Death with the kill camera on. The enemy is removed 2.4 to 2.6 s later, which brings the
		// HUD back and counts one kill.
		Until(() => !bullet, 2f);
		Assert.False(fire.check);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("HeadBlood(Clone)"));
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Death"));
		Assert.True(GameObject.Find("KillCam1"));
		Host.RunFor(2.4f);
		Assert.True(enemy);
		Host.RunFor(0.2f);
		Assert.False(enemy);
		Assert.True(buttons.activeSelf && pauseBtn.activeSelf && zoomImage.activeSelf);
		Assert.Equal(1, Constants.NoOfEnemiesDestroyed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BodyShotKillsWithoutTheBulletAndStopsAVehicleSoldiersJeep()
	{
		// With y 0.5 the shot hits the body, and as a vehicle soldier the enemy carries a mover
		// and wheels.
		Build(y: 0.5f);
		fighter.isVehicleSoldier = true;
		hoMove jeep = enemy.AddComponent<hoMove>();
		WheelStop wheels = enemy.AddComponent<WheelStop>();
		wheels.Wheels = new[] { Child(enemy, "Wheel", Vector3.zero).AddComponent<WheelRotate>() };
		Host.RunFor(1.05f);
		// A body shot spawns no bullet and keeps normal time. One more frame disables the mover
		// and wheel, and the blood, Death animation and kill camera follow at once.
		Shoot();
		Host.Step();
		Assert.False(jeep.enabled || wheels.Wheels[0].enabled);
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		Assert.False(buttons.activeSelf || pauseBtn.activeSelf);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Death"));
		Assert.True(GameObject.Find("KillCam1"));
		Host.RunFor(2.6f);
		Assert.False(enemy);
		Assert.True(buttons.activeSelf && pauseBtn.activeSelf);
		Assert.Equal(1, Constants.NoOfEnemiesDestroyed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MissLeavesBulletHolesForThreeSeconds()
	{
		Build(x: 104f);
		// The wall at z 30 is 1 deep, so its near face is at 29.5, where the first hole appears.
		GameObject wall = new GameObject("Wall", typeof(BoxCollider));
		wall.transform.position = new Vector3(100f, 1.7f, 30f);
		Host.RunFor(1.05f);
		Shoot();
		GameObject hole = GameObject.Find("Hole(Clone)");
		Assert.Equal(29.5f, hole.transform.position.z, 3);
		Assert.NotNull(GameObject.Find("Hole1(Clone)"));
		// The first hole is still there at 2.9 s, and both holes are gone by 3.1 s.
		Host.RunFor(2.9f);
		Assert.True(hole);
		Host.RunFor(0.2f);
		Assert.False(hole);
		Assert.Null(GameObject.Find("Hole1(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CivilFighterFlashesAndHurtsThePlayerEvery0point8Seconds()
	{
		// The fighter fires on its own. At 0.85 s its flash is on, it faces the player, it plays
		// Fire, and it has taken health to 95.
		Build(x: 104f);
		Host.RunFor(0.85f);
		Assert.True(fighter.MuzzleFlash.activeSelf);
		Assert.Equal(95f, Constants.playerTotalHealth);
		Assert.True(enemy.GetComponent<Animation>().IsPlaying("Fire"));
		Assert.True(Vector3.Angle(enemy.transform.forward, player.transform.position - enemy.transform.position) < 1f);
		// The flash is off 0.25 s later. The next shot, at about 1.65 s, takes health from 95 to
		// 91, so each shot takes 4.
		Host.RunFor(0.25f);
		Assert.False(fighter.MuzzleFlash.activeSelf);
		Host.RunFor(0.55f);
		Assert.Equal(91f, Constants.playerTotalHealth);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MovingEnemyRunsToFreeCoverFiresThenMovesOnAndWandersWhenIdle()
	{
		GameObject timer = TimerPrefab();
		EnemyMovementScript mover = null;
		SniperMovementScript sniper = null;
		EnemyPositionController covers = null;
		Host.Build(() =>
		{
			GameObject p = new GameObject("Player");
			p.tag = "Player";
			GameObject positions = new GameObject("EnemyPositions");
			covers = positions.AddComponent<EnemyPositionController>();
			// TakenCover at x -4 is index 0, Cover0 at x 0 is index 1 and Cover1 at x 4 is index
			// 2.
			covers.EnemySoldierMovementPositions = new[] { Child(positions, "TakenCover", new Vector3(-4f, 0f, 5f)).transform,
				Child(positions, "Cover0", new Vector3(0f, 0f, 5f)).transform, Child(positions, "Cover1", new Vector3(4f, 0f, 5f)).transform };
			mover = new GameObject("Soldier", typeof(Animation)).AddComponent<EnemyMovementScript>();
			mover.transform.position = new Vector3(2f, 0f, 4f);
			mover.anim = new EnemyMovementScript.Anim { FireAnimations = Anim("Fire"), RUN = Anim("Run"), IDLE = Anim("Idle"), Walking = Anim("Walk") };
			mover.prefab_timer = timer;
			mover.targetTag = "Player";
			mover.Controller = positions;
			mover.isStartFiring = false;
			sniper = new GameObject("Sniper", typeof(Animation)).AddComponent<SniperMovementScript>();
			sniper.anim = new SniperMovementScript.Anim { IDLE = Anim("Idle"), Walking = Anim("Walk") };
		});
		Animation moverAnim = mover.GetComponent<Animation>(), sniperAnim = sniper.GetComponent<Animation>();
		// Before firing starts, both soldiers walk and then idle. The mover stays within 7.1 of
		// its start and the sniper within the unit square from the origin, and 6 s later the mover
		// has moved again.
		Host.Step(2);
		Assert.True(moverAnim.IsPlaying("Walk") && sniperAnim.IsPlaying("Walk"));
		Host.RunFor(7.5f);
		Assert.True(moverAnim.IsPlaying("Idle") && sniperAnim.IsPlaying("Idle"));
		Vector3 at = mover.transform.position, sniperAt = sniper.transform.position;
		Assert.InRange(Vector3.Distance(at, new Vector3(2f, 0f, 4f)), 0.1f, 7.1f);
		Assert.True(sniperAt.x >= 0f && sniperAt.x <= 1f && sniperAt.z >= 0f && sniperAt.z <= 1f);
		Host.RunFor(6f);
		Assert.NotEqual(at, mover.transform.position);

		covers.EnemySoldierMovePositionDictionary[0] = false; // another soldier holds it
		// Once firing starts, the soldier runs to one of the two free covers, at x 0 or x 4, and
		// fires there; one shot takes 4 health.
		mover.isStartFiring = true;
		Host.Step(2);
		Assert.True(moverAnim.IsPlaying("Run"));
		Until(() => moverAnim.IsPlaying("Fire"), 10f);
		Vector3 cover = mover.transform.position;
		Assert.True(cover == new Vector3(0f, 0f, 5f) || cover == new Vector3(4f, 0f, 5f));
		float health = Constants.playerTotalHealth;
		Host.RunFor(1.05f);
		Assert.Equal(health - 4f, Constants.playerTotalHealth);
		// After another second it runs to the other free cover, at x 4 - cover.x, and index 0
		// stays taken.
		Host.RunFor(1f);
		Assert.True(moverAnim.IsPlaying("Run"));
		Until(() => moverAnim.IsPlaying("Fire"), 10f);
		Assert.Equal(new Vector3(4f - cover.x, 0f, 5f), mover.transform.position);
		Assert.False(covers.EnemySoldierMovePositionDictionary[0]);
		Assert.Empty(Host.Errors);
	}

	// The civil fighter as level 10's bomber, with one bystander, one car and the shaking view.
	void Bomber()
	{
		// Level 10 is set in the shared static Constants before the bomb component is added.
		Constants.levelid = 10;
		SuicideAttack bomb = enemy.AddComponent<SuicideAttack>();
		bomb.Detonator_Prefab = Host.Prefab("Detonator");
		bomb.Peoples = new[] { new GameObject("Person") };
		bomb.Peoples[0].AddComponent<RagdollInstantiate>().Ragdoll_Prefab = Host.Prefab("Ragdoll");
		bomb.Cars = new[] { new GameObject("Car") };
		// The shake script is given the player camera, tagged MainCamera.
		fire.PlayerCamera.tag = "MainCamera";
		new GameObject("Shake").AddComponent<TestScriptShake>().FpsCamera = fire.PlayerCamera;
	}

	[Fact]
	public void LevelTenBodyShotSetsOffTheBomberAndTheGameEnds1point9SecondsLater()
	{
		// With y 0.5 the shot hits the body, and SuicideCheckNew is set.
		Build(y: 0.5f);
		Bomber();
		Constants.SuicideCheckNew = true;
		Host.RunFor(1.05f);
		Shoot();
		// The shot sets off the bomb at once: the enemy is deactivated, the detonator and a
		// ragdoll appear, the bystander and the car are removed and the buttons are hidden. No
		// kill is counted.
		Assert.False(enemy.activeSelf);
		Assert.NotNull(GameObject.Find("Detonator(Clone)"));
		Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
		Assert.Null(GameObject.Find("Person"));
		Assert.Null(GameObject.Find("Car"));
		Assert.False(buttons.activeSelf);
		Assert.Equal(0, Constants.NoOfEnemiesDestroyed);
		Host.Step();
		// By the next frame the shake has moved the camera off its 1.7 height.
		Assert.NotEqual(1.7f, fire.PlayerCamera.transform.localPosition.y);
		// The shake is still on at about 1.85 s and off by 2.0 s, when SuicideCheck turns true.
		// The detonator is gone 0.1 s after that.
		Host.RunFor(1.8f);
		Assert.True(Constants.ShakeTime);
		Assert.False(Constants.SuicideCheck);
		Host.RunFor(0.15f);
		Assert.False(Constants.ShakeTime);
		Assert.True(Constants.SuicideCheck);
		Host.RunFor(0.1f);
		Assert.Null(GameObject.Find("Detonator(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelTenShotLeavesTheBomberWalkingAndHeBlowsUpAtTheBlastPoint()
	{
		Build(x: 104f);
		Bomber();
		GameObject blastPoint = new GameObject("BlastPoint", typeof(BoxCollider));
		blastPoint.tag = "BlastPoint";
		blastPoint.GetComponent<BoxCollider>().isTrigger = true;
		blastPoint.GetComponent<BoxCollider>().size = Vector3.one * 4f;
		// The blast trigger is 4 wide and centred at z 30, spanning z 28 to 32, on the bomber's
		// path from z 20.
		blastPoint.transform.position = new Vector3(104f, 0f, 30f);
		hoMove walk = enemy.AddComponent<hoMove>();
		walk.waypoints = new[] { blastPoint.transform };
		// The bomber carries its own small trigger box 1 above its feet.
		Child(enemy, "Trigger", Vector3.up, "Untagged", 0.5f).AddComponent<ExplosionTrigger>();
		Host.RunFor(1.05f);
		// A miss fires once and leaves the walk running.
		Shoot();
		Assert.Equal(1, Count("shot"));
		Assert.True(walk.enabled);
		// Still active 0.3 s later, the bomber is deactivated within the next 0.5 s, which starts
		// the shake and leaves a ragdoll.
		Host.RunFor(0.3f);
		Assert.True(enemy.activeSelf);
		Until(() => !enemy.activeSelf, 0.5f);
		Assert.True(Constants.ShakeTime);
		Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
		Assert.Empty(Host.Errors);
	}
}
