/*
 * Checks small stand-alone components: spinners that turn a fixed angle each frame, an orbiting
 * camera and a billboard, touch-driven view and gun rotation, self-removing effects, two tween
 * samples, index tables of free positions and a rigidbody warning. Each test creates its objects
 * directly or inside Host.Build, advances frames, time or touches through Host, and reads back
 * angles, lifetimes and logged or drawn text.
 */
using UnityEngine;
using Xunit;

public class SmallComponentTests : GameTest
{
	/// <summary>
	/// Euler angles read back from rotations are inexact, so angles are compared within 0.05 unless
	/// a test passes its own tolerance.
	/// </summary>
	static void Near(float expected, float actual, float tolerance = 0.05f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

	[Fact]
	public void FrameTurnersSpinAboutTheirAxesAndWheelStopHaltsTheWheels()
	{
		Transform fan = null, test = null, indicator = null, car = null, wheel = null, cube = null;
		WheelStop jeep = null;
		// Every object is created and wired inside the Build callback before any frame is stepped.
		Host.Build(() =>
		{
			fan = new GameObject("Fan").AddComponent<FanRotation>().transform;
			test = new GameObject("Test").AddComponent<TestScript>().transform;
			indicator = new GameObject("Indicator").AddComponent<IndicateRotation>().transform;
			RotateCarScript rotateCar = new GameObject("Car").AddComponent<RotateCarScript>();
			rotateCar.RotationValue = 60;
			car = rotateCar.transform;
			WheelRotate w = new GameObject("Wheel").AddComponent<WheelRotate>();
			wheel = w.transform;
			jeep = new GameObject("Jeep").AddComponent<WheelStop>();
			jeep.Wheels = new[] { w };
			cube = new GameObject("Cube").AddComponent<CubeRotateScript>().transform;
		});
		// After three frames the fan shows 30, the test object 90, the indicator 5, the car 3 with
		// RotationValue 60 and the wheel 9 about x. The cube has not turned.
		Host.Step(3);
		Near(30f, fan.localEulerAngles.z);
		Near(90f, test.localEulerAngles.z);
		Near(5f, indicator.localEulerAngles.z, 0.1f);
		Near(3f, car.localEulerAngles.z, 0.1f);
		Near(9f, wheel.localEulerAngles.x);
		Assert.Equal(Quaternion.identity, cube.localRotation);

		// RotationCheck turns the cube once, by about 100 degrees, and is then reset to false.
		// JeepStop freezes the wheel, so its x angle stays put over three more frames.
		cube.GetComponent<CubeRotateScript>().RotationCheck = true;
		jeep.JeepStop = true;
		Host.Step(2);
		Assert.False(cube.GetComponent<CubeRotateScript>().RotationCheck);
		Near(100f, Quaternion.Angle(Quaternion.identity, cube.localRotation));
		float stopped = wheel.localEulerAngles.x;
		Host.Step(3);
		Near(stopped, wheel.localEulerAngles.x, 0.001f);
	}

	[Fact]
	public void CameraOrbitsTheTargetsStartAndLookersFaceTheirTargets()
	{
		Transform target = null, orbit = null, looker = null;
		Camera playerCamera = null;
		Host.Build(() =>
		{
			target = new GameObject("Target").transform;
			target.position = new Vector3(0, 0, 10);
			CameraRotationScript rotation = new GameObject("OrbitCamera").AddComponent<CameraRotationScript>();
			rotation.target = target;
			orbit = rotation.transform;
			// The orbit starts facing the target along +z.
			playerCamera = NewCamera("PlayerCamera");
			playerCamera.transform.position = new Vector3(5, 0, 0);
			lookAtCamera look = new GameObject("Sign").AddComponent<lookAtCamera>();
			look.PlayerCamera = playerCamera;
			looker = look.transform;
		});
		Host.Step();
		Near(1f, Vector3.Dot(orbit.forward, Vector3.forward), 0.001f);
		// After 9 s it is still 10 from the target and a quarter turn round from behind it. Moving
		// the target to z 50 leaves it circling the target's starting point (0, 0, 10).
		Host.RunFor(9f);
		Near(10f, Vector3.Distance(orbit.position, target.position), 0.01f);
		Near(90f, Vector3.Angle(orbit.position - target.position, Vector3.back), 1f);
		target.position = new Vector3(0, 0, 50);
		Host.RunFor(1f);
		Near(10f, Vector3.Distance(orbit.position, new Vector3(0, 0, 10)), 0.01f);
		// The sign at the origin faces the player camera at x 5, so its forward is +x.
		Near(1f, Vector3.Dot(looker.forward, Vector3.right), 0.001f);
	}

	[Fact]
	public void TouchDragsTurnTheViewAndTiltTheGunWithinLimitsButNotAfterGameOver()
	{
		FPSTouchRotation view = new GameObject("View").AddComponent<FPSTouchRotation>();
		FPSGunRotation gun = new GameObject("Gun").AddComponent<FPSGunRotation>();
		// The Began touch turns nothing. A Moved touch of (40, 20) turns the view to yaw 20 and
		// tilts the gun to 340, that is -20. A drag of 400 upward stops the gun at 300, that is
		// -60.
		Host.SetTouches(Host.NewTouch(new Vector2(600, 300), TouchPhase.Began, new Vector2(40, 20)));
		Host.Step();
		Assert.Equal(Quaternion.identity, view.transform.rotation);
		Host.SetTouches(Host.NewTouch(new Vector2(640, 320), TouchPhase.Moved, new Vector2(40, 20)));
		Host.Step();
		Near(20f, view.transform.localEulerAngles.y);
		Near(340f, gun.transform.localEulerAngles.x);
		Host.SetTouches(Host.NewTouch(new Vector2(640, 700), TouchPhase.Moved, new Vector2(0, 400)));
		Host.Step();
		Near(300f, gun.transform.localEulerAngles.x);
		// Once the static game-over flag is set, a drag changes neither angle.
		Constants.isGameOver = true;
		Host.SetTouches(Host.NewTouch(new Vector2(640, 300), TouchPhase.Moved, new Vector2(40, -400)));
		Host.Step();
		Near(20f, view.transform.localEulerAngles.y);
		Near(300f, gun.transform.localEulerAngles.x);
	}

	[Fact]
	public void ArrowsAndBloodRemoveThemselves()
	{
		GameObject arrow = new GameObject("Arrow", typeof(ArrowScript));
		GameObject blood = new GameObject("Blood", typeof(BloodDestroy));
		// Blood is gone between 0.45 s and 0.55 s. The arrow lasts until between 3.95 s and 4.05 s
		// and leaves nothing named Arrow.
		Host.RunFor(0.45f);
		Assert.True(blood);
		Host.RunFor(0.1f);
		Assert.False(blood);
		Host.RunFor(3.4f);
		Assert.True(arrow);
		Host.RunFor(0.1f);
		Assert.False(arrow);
		Assert.Null(GameObject.Find("Arrow"));
	}

	[Fact]
	public void MoveSamplePingPongsForeverAndTheInfoButtonOpensTheTweenPage()
	{
		Transform mover = new GameObject("Mover", typeof(MoveSample)).transform;
		new GameObject("Info", typeof(SampleInfo));
		// x reaches -1 at 1.1 s, 0 at 2.1 s and -1 again at 3.1 s, moving one unit each second
		// back and forth.
		Host.RunFor(1.1f);
		Near(-1f, mover.position.x);
		Host.RunFor(1f);
		Near(0f, mover.position.x);
		Host.RunFor(1f);
		Near(-1f, mover.position.x);
		// The info button is drawn as GUI text, but only a press followed by a frame opens its
		// page, exactly once.
		Assert.Contains("Button: http://itween.pixelplacement.com", Host.GuiDrawn);
		Assert.Empty(Host.OpenedUrls);
		Host.PressGuiButton("http://itween.pixelplacement.com");
		Host.Step();
		Assert.Equal(new[] { "http://itween.pixelplacement.com" }, Host.OpenedUrls);
	}

	[Fact]
	public void RotateSampleTurnsAQuarterAboutXEachSecondAfterItsDelay()
	{
		Transform spinner = new GameObject("Spinner", typeof(RotateSample)).transform;
		// Nothing turns in the first 0.4 s. Half a second later it has turned about 45 degrees, a
		// quarter turn per second, and only about x, since right stays +x.
		Host.RunFor(0.4f);
		Near(0f, Quaternion.Angle(Quaternion.identity, spinner.rotation), 1f);
		Host.RunFor(0.5f);
		Near(45f, Quaternion.Angle(Quaternion.identity, spinner.rotation), 2f);
		Near(1f, Vector3.Dot(spinner.right, Vector3.right), 0.001f);
	}

	[Fact]
	public void PositionTablesMarkEveryIndexFree()
	{
		Transform[] three = { new GameObject("A").transform, new GameObject("B").transform, new GameObject("C").transform };
		EnemyPositionController enemies = null;
		EnemySoldierPositionController soldiers = null;
		Host.Build(() =>
		{
			enemies = new GameObject("EnemyPositions").AddComponent<EnemyPositionController>();
			enemies.EnemySoldierMovementPositions = three;
			soldiers = new GameObject("SoldierPositions").AddComponent<EnemySoldierPositionController>();
			soldiers.EnemySoldierPositions = three;
			soldiers.EnemySoldierInitialPositions = new[] { three[0] };
		});
		// After one frame every index from 0 to 2 is a key set to true. The soldier tables hold
		// one entry for each transform given: three and one.
		Host.Step();
		Assert.Equal(new[] { 0, 1, 2 }, enemies.EnemySoldierMovePositionDictionary.Keys);
		Assert.All(enemies.EnemySoldierMovePositionDictionary.Values, Assert.True);
		Assert.Equal(3, soldiers.EnemySoldierPositionsDictionary.Count);
		Assert.Single(soldiers.EnemySoldierInitialPositionDictionary);
	}

	[Fact]
	public void MouseLookFreezesItsBodysRotationAndPushObjectsWarnOfABody()
	{
		GameObject body = new GameObject("Body", typeof(Rigidbody), typeof(MouseLook));
		GameObject crate = new GameObject("Crate", typeof(Rigidbody), typeof(TPSA_PushObject));
		GameObject screen = new GameObject("Screen", typeof(GUITexture), typeof(MultiresolutionObject));
		// One frame freezes the body's rotation. The push object on a Rigidbody logs its warning
		// as plain log text rather than an error, and the screen object must run without one.
		Host.Step();
		Assert.True(body.GetComponent<Rigidbody>().freezeRotation);
		Assert.Contains("Error: You should not use rigidbody component to this object.", Host.Log);
		Assert.Empty(Host.Errors);
	}
}
