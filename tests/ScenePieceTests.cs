// The scene pieces of GamePlayScene (traffic cars, the plane, ragdolls, the paused walker,
// the prisoner camera's firing start and the rotating camera cube).
using UnityEngine;
using Xunit;

public class ScenePieceTests : GameTest
{
	/// <summary>
	/// The parent is set before position, so position is in world space even under a parent.
	/// </summary>
	static GameObject At(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.position = position;
		return go;
	}

	static BoxCollider Box(GameObject go, string tag, bool trigger = false)
	{
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Steps frames until done() holds or the elapsed Host.FrameTime total reaches seconds, then
	/// asserts once more so the last step is checked too.
	/// </summary>
	static void Until(System.Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += Host.FrameTime) Host.Step();
		Assert.True(done());
	}

	[Fact]
	public void TrafficCarLoopsItsWaypointsAndPoliceSuspensionHandsItToPhysicsForTwoSeconds()
	{
		TrafficCarScript car = null;
		Host.Build(() =>
		{
			GameObject targets = new GameObject("Targets");
			At("W0", new Vector3(0f, 0f, 10f), targets.transform);
			At("W1", new Vector3(10f, 0f, 10f), targets.transform);
			At("W2", new Vector3(10f, 0f, 0f), targets.transform);
			GameObject go = new GameObject("Car", typeof(NavMeshAgent), typeof(Rigidbody));
			go.GetComponent<NavMeshAgent>().speed = 10f;
			go.GetComponent<Rigidbody>().useGravity = false;
			car = go.AddComponent<TrafficCarScript>();
			car.targets = targets;
		});
		NavMeshAgent agent = car.GetComponent<NavMeshAgent>();
		Host.Step();
		Assert.Equal(new Vector3(0f, 0f, 10f), agent.destination);
		Until(() => car.i == 1, 1f);
		Assert.Equal(new Vector3(10f, 0f, 10f), agent.destination);
		Until(() => car.i == 2, 1.2f);
		Until(() => car.i == 0, 1.2f);
		Assert.Equal(new Vector3(0f, 0f, 10f), agent.destination);
		// Just after wrapping to W0, the car is still near W2 at x 10.
		Assert.InRange(car.transform.position.x, 8f, 10f);

		// Suspension turns the agent off and lets gravity pull the car straight down (x fixed, y
		// more than 1 lower after 1.9 s); at about 2 s the agent is back at speed 10 with gravity
		// off.
		car.PoliceCarAgentSuspension();
		Vector3 at = car.transform.position;
		Host.RunFor(1.9f);
		Assert.False(agent.enabled);
		Assert.Equal(at.x, car.transform.position.x);
		Assert.True(car.transform.position.y < at.y - 1f);
		Host.RunFor(0.15f);
		Assert.True(agent.enabled);
		Assert.Equal(10f, agent.speed);
		Assert.False(car.GetComponent<Rigidbody>().useGravity);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlaneReachingThePlanePointShowsTheCharacterThenShutsItsCamera()
	{
		PlaneScript plane = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Plane");
			Box(go, "Untagged");
			plane = go.AddComponent<PlaneScript>();
			plane.Character = new GameObject("Character");
			plane.Character.SetActive(false);
			plane.PlaneCamera = new GameObject("PlaneCamera", typeof(Camera));
			Box(At("Point", new Vector3(0f, 0f, 5f)), "PlanePoint", true);
		});
		// Away from the trigger, five frames leave the character hidden; placed on the PlanePoint,
		// the plane shows it, and 0.5 s later the camera and the plane are switched off.
		Host.Step(5);
		Assert.False(plane.Character.activeSelf);
		plane.transform.position = new Vector3(0f, 0f, 5f);
		Host.Step(3);
		Assert.True(plane.Character.activeSelf);
		Assert.True(plane.gameObject.activeSelf);
		Host.RunFor(0.5f);
		Assert.False(plane.PlaneCamera.activeSelf);
		Assert.False(plane.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RagdollReplacesThePersonHidesThePlayButtonsAndEndPointEndsTheLevel()
	{
		Constants.levelid = 5;
		RagdollInstantiate person = null;
		GameObject buttons = null, ragdoll = Host.Prefab("Ragdoll");
		// Blood starts inactive in the prefab, so the clone's active child shows it was switched
		// on.
		At("Blood", Vector3.zero, ragdoll.transform).SetActive(false);
		Host.Build(() =>
		{
			buttons = new GameObject("PlayButtons");
			GameObject go = At("Prisoner", new Vector3(3f, 0f, 3f));
			Box(go, "Untagged");
			person = go.AddComponent<RagdollInstantiate>();
			person.Ragdoll_Prefab = ragdoll;
		});
		Host.Step(3);
		Assert.False(Constants.EndPointCheck);
		// The trigger at z 3.5 overlaps the prisoner's unit box at z 3, so the next frames report
		// contact with the EndPoint.
		Box(At("End", new Vector3(3f, 0f, 3.5f)), "EndPoint", true);
		Host.Step(3);
		Assert.True(Constants.EndPointCheck);

		// The clone appears at the person's position, and the person and the PlayButtons object
		// are both hidden.
		person.InstantiateRagdoll();
		GameObject copy = GameObject.Find("Ragdoll(Clone)");
		Assert.Equal(new Vector3(3f, 0f, 3f), copy.transform.position);
		Assert.True(copy.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(person.gameObject.activeSelf);
		Assert.False(buttons.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WalkerPausesAtEveryOtherWaypointUntilAnEnemyDiesAndPlaysTheEndingAfterThreeKills()
	{
		hoMove walk = null;
		HomovePauseScript pause = null;
		Host.Build(() =>
		{
			// Four waypoints at z 1 to 4 and a speed of 10: the walker idles at point 1 until
			// isDied is set, clears the flag, runs to point 3 and idles again.
			GameObject go = new GameObject("Walker", typeof(Animation));
			go.GetComponent<Animation>().clip = Anim("Idle");
			walk = go.AddComponent<hoMove>();
			walk.waypoints = new Transform[4];
			for (int i = 0; i < 4; i++) walk.waypoints[i] = At("P" + i, new Vector3(0f, 0f, i + 1f)).transform;
			walk.speed = 10f;
			pause = go.AddComponent<HomovePauseScript>();
			pause.AnimObject = new GameObject("Ending");
			pause.AnimObject.SetActive(false);
		});
		Animation anim = walk.GetComponent<Animation>();
		Host.RunFor(1f);
		Assert.Equal(1, walk.currentPoint);
		Assert.True(anim.IsPlaying("Idle"));
		Constants.isDied = true;
		Host.Step();
		Assert.False(Constants.isDied);
		Assert.True(anim.IsPlaying("Run"));
		Host.RunFor(1f);
		Assert.Equal(3, walk.currentPoint);
		Assert.True(anim.IsPlaying("Idle"));
		// With three kills counted, the next death brings up the ending object between 4.9 and
		// 5.05 s later.
		Constants.NoOfEnemiesDestroyed = 3;
		Constants.isDied = true;
		Host.RunFor(4.9f);
		Assert.False(pause.AnimObject.activeSelf);
		Host.RunFor(0.15f);
		Assert.True(pause.AnimObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FiringStartShutsThePrisonerCameraAndStartsTheNextWaitingSoldierThreeSecondsLater()
	{
		FiringStart start = null;
		// Both soldiers wait disabled and not firing, under the tag EnemySoldier2.
		CivilFighterEnemyScript[] soldiers = new CivilFighterEnemyScript[2];
		GameObject cam = null;
		Host.Build(() =>
		{
			cam = new GameObject("CameraPrisoner1", typeof(Camera));
			start = cam.AddComponent<FiringStart>();
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Soldier" + i);
				go.tag = "EnemySoldier2";
				soldiers[i] = go.AddComponent<CivilFighterEnemyScript>();
				soldiers[i].enabled = false;
				soldiers[i].isStartFiring = false;
			}
		});
		Host.Step();
		// Three seconds after the call the camera shuts, only the first soldier starts firing, and
		// the next index becomes 1.
		start.EnemyStartFiring();
		Host.RunFor(2.95f);
		Assert.True(cam.activeSelf);
		Host.RunFor(0.1f);
		Assert.False(cam.activeSelf);
		Assert.True(soldiers[0].isStartFiring);
		Assert.False(soldiers[1].isStartFiring);
		Assert.Equal(1, Constants.nextFiringSoldierIndex);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CameraSwitchTurnsItsCubeOnceFiveSecondsAfterStart()
	{
		GameObject cube = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("CameraSwitch");
			go.AddComponent<CameraSwitchScript>();
			cube = At("Cube", Vector3.zero, go.transform);
			cube.AddComponent<CubeRotateScript>();
		});
		// The cube stays unrotated until about 5 s, then turns once to 100 degrees about x.
		Host.RunFor(4.95f);
		Assert.Equal(Quaternion.identity, cube.transform.rotation);
		Host.RunFor(1f);
		Assert.Equal(Quaternion.Euler(100f, 0f, 0f), cube.transform.rotation);
		Assert.Empty(Host.Errors);
	}
}
