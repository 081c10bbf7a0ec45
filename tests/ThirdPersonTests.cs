// Third-person parts of levels 1 and 9: joystick, arrow buttons, checkpoints, follow
// and map cameras, and the touch/mouse joystick switch.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects in code through Host.Build, feeds touches or pointer events, and
/// steps frames. It then reads the controller speeds, the camera positions and the Constants flags.
/// </summary>
public class ThirdPersonTests : GameTest
{
	GameObject ch, cam;
	TPSA_PlayerController pc;
	SmoothFollowOld follow;
	PlayerJoyStick stick;
	/// <summary>
	/// The joystick's rest position in viewport units, where its knob returns on release.
	/// </summary>
	static readonly Vector3 Rest = new Vector3(0.15f, 0.11f, 0f);

	/// <summary>The walking character (the kit's controller held still), its follow camera and the joystick.</summary>
	void Rig()
	{
		ch = new GameObject("Character", typeof(CharacterController), typeof(BoxCollider), typeof(Animator), typeof(LineRenderer));
		pc = ch.AddComponent<TPSA_PlayerController>();
		pc.CanControll = false;
		pc.PredictionLine = ch.GetComponent<LineRenderer>();
		pc.PCamera = new GameObject("PlayerCamera").AddComponent<TPSA_PlayerCamera>();
		pc.PCamera.CanControll = false;
		pc.PCamera.AimTarget = new GameObject("AimTarget").transform;
		cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		follow = cam.AddComponent<SmoothFollowOld>();
		follow.target = ch.transform;
		GameObject js = new GameObject("JoyStick", typeof(GUITexture));
		js.transform.position = Rest;
		// The tests touch within about 0.05 of Rest to hit the joystick and touch at (0.8, 0.5) to
		// miss it.
		js.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		stick = js.AddComponent<PlayerJoyStick>();
		stick.player = ch.transform;
		stick.MainCamera = cam.transform;
		stick.PlayerMove = pc;
	}

	/// <summary>
	/// Converts viewport fractions to pixels of a 1280 × 720 screen: (0.25, 0.21) becomes (320,
	/// 151.2).
	/// </summary>
	static Vector2 At(float x, float y) { return new Vector2(x * 1280f, y * 720f); }
	/// <summary>
	/// Counts the exact log entry written each time the character is realigned to the camera.
	/// </summary>
	static int Realigns() { return Host.Log.FindAll(l => l == "coming in camera angle reset").Count; }

	[Fact]
	public void JoystickKnobStaysInRangeTurnsAndMovesPlayerRealignsCameraOncePerPressAndReleaseStops()
	{
		Host.Build(() => { Rig(); follow.angle_offsetX = 40f; });
		Host.Step();
		// The moved touch lies (0.10, 0.10) from Rest. The knob is held to 0.05 along that
		// diagonal, so x equals y at about 0.035 each.
		Host.SetTouches(Host.NewTouch(At(0.16f, 0.12f)));
		Host.Step();
		Host.SetTouches(Host.NewTouch(At(0.25f, 0.21f), TouchPhase.Moved));
		Host.Step(29);
		Vector3 knob = stick.transform.position - Rest;
		Assert.Equal(0.05f, knob.magnitude, 3);
		Assert.Equal(knob.x, knob.y, 3);
		Assert.Equal(1f, pc.CurrentSpeed);
		Assert.True(Constants.isHorseMoving);
		// Realigned to the camera's 40 degrees once, then turned about 0.7 degrees a frame.
		Assert.InRange(ch.transform.eulerAngles.y, 60f, 62.5f);
		Assert.Equal(0f, follow.angle_offsetX);
		Assert.Equal(1, Realigns());
		// After 29 moving frames the character has walked 0.35 to 0.4 units.
		Assert.InRange(ch.transform.position.magnitude, 0.35f, 0.4f);

		Host.SetTouches();
		Host.Step();
		Vector3 stopped = ch.transform.position;
		// After release, ten more frames leave the character where it stopped.
		Host.Step(10);
		Assert.Equal(Rest, stick.transform.position);
		Assert.Equal(0f, pc.CurrentSpeed);
		Assert.False(Constants.isHorseMoving);
		Assert.Equal(stopped, ch.transform.position);

		// A new press realigns again and writes a second log entry.
		Host.SetTouches(Host.NewTouch(At(0.15f, 0.13f)));
		Host.Step(3);
		Assert.Equal(2, Realigns());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void JoystickIgnoresTouchesOffItAndWhilePausedFollowsItsOwnTouchAndPullingBackWalksBackward()
	{
		Host.Build(Rig);
		// A touch on the joystick while paused is ignored. A later touch at (0.8, 0.5), off the
		// joystick, is ignored too, so neither the knob nor the character moves.
		Constants.isGamePaused = true;
		Host.SetTouches(Host.NewTouch(At(0.15f, 0.08f)));
		Host.Step(5);
		Constants.isGamePaused = false;
		Host.SetTouches(Host.NewTouch(At(0.8f, 0.5f)));
		Host.Step(5);
		Assert.Equal(Rest, stick.transform.position);
		Assert.Equal(Vector3.zero, ch.transform.position);

		// The joystick finger is the second touch; the first stays on the right of the screen.
		Host.SetTouches(Host.NewTouch(At(0.8f, 0.5f), TouchPhase.Stationary), Host.NewTouch(At(0.15f, 0.08f)));
		Host.Step(30);
		// The touch 0.03 below Rest pulls the knob straight down by 0.03, within the 0.05 limit.
		// That gives speed −1 and movement along −z only.
		Assert.Equal(Rest.y - 0.03f, stick.transform.position.y, 4);
		Assert.Equal(Rest.x, stick.transform.position.x, 4);
		Assert.Equal(-1f, pc.CurrentSpeed);
		Assert.True(ch.transform.position.z < -0.1f);
		Assert.Equal(0f, ch.transform.position.x, 4);

		// The first finger lifts: the joystick finger is now the only touch and still steers.
		Vector3 before = ch.transform.position;
		Host.SetTouches(Host.NewTouch(At(0.15f, 0.08f), TouchPhase.Stationary));
		Host.Step(5);
		Assert.Equal(Rest.y - 0.03f, stick.transform.position.y, 4);
		Assert.True(ch.transform.position.z < before.z);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// A FireButtonClick whose tag chooses its direction, wired to the shared rig.
	/// </summary>
	FireButtonClick Arrow(string tag)
	{
		FireButtonClick b = new GameObject(tag).AddComponent<FireButtonClick>();
		b.gameObject.tag = tag;
		b.playerController = pc;
		b.player = ch;
		b.MainCamera = cam;
		return b;
	}

	[Fact]
	public void ArrowButtonsSetSpeedsWhileHeldRealignOncePerPressAndClearOnRelease()
	{
		FireButtonClick up = null, left = null;
		// Pressing UP sets speed 1, turns the character to the camera's 40 degrees and zeroes the
		// offset.
		Host.Build(() => { Rig(); follow.angle_offsetX = 40f; up = Arrow("UPButton"); left = Arrow("LeftButton"); });
		Host.Step();
		Host.PointerDown(up.gameObject);
		Host.Step();
		Assert.Equal(1f, pc.CurrentSpeed);
		Assert.Equal(0f, follow.angle_offsetX);
		Assert.Equal(40f, ch.transform.eulerAngles.y, 1);
		// A turn by hand to 10 degrees stays put, showing the realign is not repeated while the
		// button is held.
		ch.transform.eulerAngles = new Vector3(0f, 10f, 0f);
		Host.Step(3);
		Assert.Equal(10f, ch.transform.eulerAngles.y, 3);
		Host.PointerUp(up.gameObject);
		Host.Step();
		Assert.Equal(0f, pc.CurrentSpeed);

		Host.PointerDown(left.gameObject);
		Host.Step();
		Assert.Equal(-1f, pc.CurrentHorizontalSpeed);
		Host.PointerUp(left.gameObject);
		Host.Step();
		Assert.Equal(0f, pc.CurrentHorizontalSpeed);

		// The plain Down and Right tags stop the player on release too.
		FireButtonClick down = Arrow("Down"), right = Arrow("Right");
		Host.PointerDown(down.gameObject);
		Host.Step();
		Assert.Equal(-1f, pc.CurrentSpeed);
		Host.PointerUp(down.gameObject);
		// Releasing Down sets speed back to 0 before Right sets horizontal speed 1.
		Host.PointerDown(right.gameObject);
		Host.Step();
		Assert.Equal(0f, pc.CurrentSpeed);
		Assert.Equal(1f, pc.CurrentHorizontalSpeed);
		Host.PointerUp(right.gameObject);
		Host.Step();
		Assert.Equal(0f, pc.CurrentHorizontalSpeed);
		Assert.Empty(Host.Errors);
	}

	GameObject player, playButtons, hud, joyButtons, soldier1, soldier9a, soldier9b, mapCam;

	static GameObject Off(string name) { GameObject go = new GameObject(name); go.SetActive(false); return go; }
	/// <summary>
	/// A trigger checkpoint on the z axis whose tag CharacterTrigger reacts to. The character
	/// starts at 0 on GroundPoint and is moved to z 20 or 40 to reach the others.
	/// </summary>
	static GameObject Point(string tag, float z)
	{
		GameObject go = new GameObject(tag, typeof(BoxCollider));
		go.tag = tag;
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = new Vector3(0f, 0f, z);
		return go;
	}

	/// <summary>The character with its checkpoint trigger, the sniper Player and the parts it switches.</summary>
	void Checkpoints()
	{
		Rig();
		player = Off("Player");
		player.AddComponent<MouseLooking>().enabled = false;
		playButtons = Off("PlayButtons"); hud = Off("HudLayer"); soldier1 = Off("EnemySoldier");
		soldier9a = Off("Soldier9a"); soldier9b = Off("Soldier9b");
		joyButtons = new GameObject("JoystickButtons");
		mapCam = new GameObject("MapCamera");
		// The checkpoints find these signs by name and remove them.
		new GameObject("Parking_Sign_Round1"); new GameObject("Parking_Sign_Round2");
		CharacterTrigger t = ch.AddComponent<CharacterTrigger>();
		t.Player = player; t.HudLayer = hud; t.Character = ch; t.PlayButtons = playButtons;
		t.JoystickButtons = joyButtons; t.ThirdPersonCam = cam; t.enemySoldierLevel1 = soldier1;
		t.EnemySoldiers = new[] { soldier9a }; t.EnemySoldiers2 = new[] { soldier9b };
		Point("GroundPoint", 0f); Point("PlayerPosition8", 20f); Point("PlayerPosition28", 40f);
		// Begins in third person, as levels 1 and 9 do.
		Constants.isThirdPerson = true;
	}

	[Fact]
	public void GroundPointGroundsThePlayerAndPlayerPosition8SwitchesToTheSniper()
	{
		Host.Build(Checkpoints);
		Host.Step(2);
		Assert.True(pc.IsGrounded);

		ch.transform.position = new Vector3(0f, 0f, 20f);
		Host.Step(2);
		Assert.False(Constants.isThirdPerson);
		Assert.True(player.activeSelf);
		Assert.True(player.GetComponent<MouseLooking>().enabled);
		Assert.True(playButtons.activeSelf && hud.activeSelf && soldier1.activeSelf);
		// Switching to the sniper turns off the character, joystick buttons, follow camera and map
		// camera. It also removes the first sign and wakes the level-1 soldier, leaving soldier9a
		// off.
		Assert.False(ch.activeSelf || joyButtons.activeSelf || cam.activeSelf || mapCam.activeSelf);
		Assert.Null(GameObject.Find("Parking_Sign_Round1"));
		Assert.False(soldier9a.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OnLevel9BothCheckpointsSwitchToTheSniperAndWakeTheirSoldiersOnce()
	{
		// With levelid 9 the checkpoints also wake the level-9 soldier arrays.
		Constants.levelid = 9;
		Host.Build(Checkpoints);
		Host.Step(2);
		ch.transform.position = new Vector3(0f, 0f, 20f);
		Host.Step(2);
		Assert.True(soldier9a.activeSelf);
		Assert.False(soldier9b.activeSelf);

		// After four kills the level hands the walk back to the character, as GameControllerlevel1 does.
		player.SetActive(false); ch.SetActive(true); cam.SetActive(true); mapCam.SetActive(true); joyButtons.SetActive(true);
		ch.transform.position = new Vector3(0f, 0f, 40f);
		Host.Step(2);
		Assert.True(soldier9b.activeSelf && player.activeSelf);
		Assert.False(ch.activeSelf || mapCam.activeSelf || joyButtons.activeSelf);
		Assert.Null(GameObject.Find("Parking_Sign_Round2"));
		// The PlayerPosition28 log appears once, although the character sits in the trigger for
		// two frames.
		Assert.Single(Host.Log.FindAll(l => l == "PlayerPosition28"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FollowCameraSitsBehindTheCharacterEasesAfterItAndMapCameraKeepsAboveIt()
	{
		MapCameraScript map = null;
		Host.Build(() =>
		{
			Rig();
			ch.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			map = new GameObject("MapCamera").AddComponent<MapCameraScript>();
			map.Target = ch.transform;
			map.transform.position = new Vector3(0f, 50f, 0f);
		});
		Host.Step();
		// With the character turned 90 degrees, the camera sits 5 behind and 2 above it, at (−5,
		// 2, 0), looking down at it.
		AssertNear(new Vector3(-5f, 2f, 0f), cam.transform.position);
		AssertNear(new Vector3(5f, -2f, 0f).normalized, cam.transform.forward);

		ch.transform.position = new Vector3(10f, 0f, 0f);
		// One frame after the move to x 10 the camera has only begun to ease. Three seconds bring
		// it to (5, 2, 0), while the map camera keeps height 50 over the character.
		Host.Step();
		Assert.InRange(cam.transform.position.x, -4.9f, 0f);
		Host.RunFor(3f);
		AssertNear(new Vector3(5f, 2f, 0f), cam.transform.position);
		AssertNear(new Vector3(10f, 50f, 0f), map.transform.position);

		// Switched back on, it is placed at once instead of sweeping across the level.
		follow.enabled = false;
		ch.transform.position = new Vector3(100f, 0f, 0f);
		follow.enabled = true;
		Host.Step();
		// Once re-enabled, the camera is placed at 100 − 5 = 95 in a single frame.
		AssertNear(new Vector3(95f, 2f, 0f), cam.transform.position);
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void TouchEditorHandleTurnsTheTouchJoystickOnAndTheMouseJoystickOff()
	{
		PlayerJoyStickMouse mouse = null;
		Host.Build(() =>
		{
			Rig();
			stick.enabled = false;
			TouchEditorHandle handle = new GameObject("TouchEditorHandle").AddComponent<TouchEditorHandle>();
			mouse = handle.gameObject.AddComponent<PlayerJoyStickMouse>();
			handle.PlayerJoyStick = stick;
			handle.PlayerJoyStickMouse = mouse;
		});
		// A touch makes TouchEditorHandle enable the touch joystick, disable the mouse one and log
		// "Android". The touch 0.03 above Rest moves the knob up by 0.03.
		Host.SetTouches(Host.NewTouch(At(0.15f, 0.14f)));
		Host.Step(3);
		Assert.False(mouse.enabled);
		Assert.True(stick.enabled);
		Assert.Equal(Rest.y + 0.03f, stick.transform.position.y, 4);
		Assert.Contains("Android", Host.Log);
	}
}
