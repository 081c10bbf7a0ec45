// Zombies: senses, chase and attack, damage, vision cone and footsteps, on zombies and a
// player built as a scene would hold them. No controller asset exists, so the host sets the animator
// states the zombie waits for.
using UnityEngine;
using Xunit;

/// <summary>
/// Sounds are checked by clip name through Host.SoundsPlayed. Where a zombie waits on an animator
/// state, the test enters that state with Host.SetAnimatorState to move it on.
/// </summary>
public class ZombieTests : GameTest
{
	/// <summary>
	/// Holds the parts of one zombie that the tests reach directly.
	/// </summary>
	class Zombie
	{
		public TPSA_AI_ZombieBehaviour Z;
		public Animator Anim;
		public TPSA_AI_Eyes Eyes;
		public BoxCollider Body;
		public GameObject Weapon;
	}

	static GameObject Child(GameObject parent, string name, Vector3 local)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>A zombie facing +z: body box, kinematic rigidbody, agent, animator, eyes at head
	/// height, ears as a 4 m trigger, and a weapon collider at its hand.</summary>
	static Zombie NewZombie(Vector3 pos, Transform target, float life = 60f)
	{
		Zombie z = new Zombie();
		GameObject go = new GameObject("Zombie", typeof(Rigidbody), typeof(NavMeshAgent), typeof(Animator), typeof(AudioSource));
		go.transform.position = pos;
		// The rigidbody is kinematic, so gravity and collisions do not move the zombie. Only its
		// own code does.
		go.GetComponent<Rigidbody>().isKinematic = true;
		z.Body = go.AddComponent<BoxCollider>();
		z.Body.center = new Vector3(0, 1, 0); z.Body.size = new Vector3(1, 2, 1);
		z.Anim = go.GetComponent<Animator>();
		z.Eyes = Child(go, "Eyes", new Vector3(0, 1.5f, 0)).AddComponent<TPSA_AI_Eyes>();
		GameObject ears = Child(go, "Ears", new Vector3(0, 1, 0));
		BoxCollider earBox = ears.AddComponent<BoxCollider>();
		// The ear trigger is 4 m across, centred on the zombie, so it reaches 2 m in x and z. A
		// player 1.5 m away is inside it; one 6 m away is not.
		earBox.isTrigger = true; earBox.size = new Vector3(4, 2, 4);
		ears.AddComponent<TPSA_AI_Ears>();
		z.Z = go.AddComponent<TPSA_AI_ZombieBehaviour>();
		z.Z.Life = life;
		z.Z.AttackTarget = target;
		// An empty idle-clip array means no idle sound can be chosen.
		z.Z.IdleAudio = new AudioClip[0];
		// Only the body is listed, and the death test expects that collider to be disabled.
		z.Z.Colliders = new Collider[] { z.Body };
		z.Z.HitAudio = Clip("hit"); z.Z.DieAudio = Clip("die"); z.Z.AttackAudio = Clip("attack"); z.Z.ScreamAudio = Clip("scream");
		z.Weapon = Child(go, "Weapon", new Vector3(0.5f, 1, 0.5f));
		z.Weapon.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
		TPSA_AI_ZombieWeaponAttack w = z.Weapon.AddComponent<TPSA_AI_ZombieWeaponAttack>();
		// Mask 1 covers only layer 0, the default layer that the player's body is on.
		w.TZmb = z.Z; w.hitLayer = 1;
		return z;
	}

	/// <summary>A Player-tagged body with the controller out of the player's hands, its animator
	/// on the model child and the prediction line its Start sets up.</summary>
	static TPSA_PlayerController NewPlayer(Vector3 pos)
	{
		GameObject go = new GameObject("Player", typeof(LineRenderer));
		go.tag = "Player";
		go.transform.position = pos;
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 1, 0); body.size = new Vector3(1, 2, 1);
		TPSA_PlayerController pc = go.AddComponent<TPSA_PlayerController>();
		pc.CanControll = false;
		pc.PredictionLine = go.GetComponent<LineRenderer>();
		// The player's animator sits on the Model child rather than on the root.
		pc.PAnimator = Child(go, "Model", Vector3.zero).AddComponent<Animator>();
		return pc;
	}

	static void Shoot(Collider hit, float damage)
	{
		// The ray starts 5 m along +z from the hit collider and points back at it.
		// SendMessageUpwards lets a child collider deliver ReceiveDamage to the zombie root.
		TPSA_Damage d = new TPSA_Damage { collider = hit, Damage = damage, ray = new Ray(hit.transform.position + Vector3.forward * 5, Vector3.back) };
		hit.SendMessageUpwards("ReceiveDamage", d, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void SeeingOrHearingThePlayerStartsTheChase()
	{
		Zombie seer = null, hearer = null, away = null;
		TPSA_PlayerController player = null;
		Host.Build(() =>
		{
			player = NewPlayer(new Vector3(0, 0, 6));
			seer = NewZombie(Vector3.zero, null);          // player 6 m ahead: in sight, out of earshot
			hearer = NewZombie(new Vector3(0, 0, 7.5f), null); // player 1.5 m behind: heard, not seen
			away = NewZombie(new Vector3(0, 0, 20), null);   // player 14 m behind: neither
		});
		Host.Step(10);

		Assert.Equal(TPSA_AI_ZombieBehaviour.Status.Following, seer.Z.status);
		Assert.True(seer.Z.SawOrHeardTarget);
		Assert.Same(player.transform, seer.Z.targetInSight);
		// The eyes are expected to be switched off once the seer has its target.
		Assert.False(seer.Eyes.Active);
		Assert.True(hearer.Z.GetComponentInChildren<TPSA_AI_Ears>().HearSteps);
		Assert.Equal(TPSA_AI_ZombieBehaviour.Status.Following, hearer.Z.status);
		// The zombie 14 m away has neither seen nor heard the player.
		Assert.Equal(TPSA_AI_ZombieBehaviour.Status.Idle, away.Z.status);
		Assert.False(away.Z.SawOrHeardTarget);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ZombieChasesByAgentAndItsWeaponHurtsThePlayerOnlyInTheAttackState()
	{
		Zombie zb = null;
		TPSA_PlayerController player = null;
		Host.Build(() =>
		{
			player = NewPlayer(new Vector3(0, 0, 7));
			zb = NewZombie(Vector3.zero, player.transform);
		});
		Host.RunFor(3f);

		float z = zb.Z.transform.position.z;
		// The zombie stops about 3 m short of the player at z 7.
		Assert.InRange(z, 3.9f, 4.1f);   // ran up to attack distance
		Assert.True(zb.Anim.GetBool("Attack"));
		Host.RunFor(0.5f);
		Assert.Equal(z, zb.Z.transform.position.z, 3);   // halted while it waits

		// A swing that touches the player before the attack state counts for nothing.
		zb.Weapon.transform.localPosition = new Vector3(0, 1, 3);
		Host.Step(3);
		Assert.Equal(100f, player.Health);
		zb.Weapon.transform.localPosition = new Vector3(0.5f, 1, 0.5f);
		Host.Step(3);

		// Entering the Attack state on layer 0 plays the attack sound and clears the Attack bool.
		Host.SetAnimatorState(zb.Anim, 0, "Attack", 0.3f);
		Host.Step();
		Assert.Contains("attack", Host.SoundsPlayed);
		Assert.False(zb.Anim.GetBool("Attack"));
		zb.Weapon.transform.localPosition = new Vector3(0, 1, 3);
		Host.Step(3);
		// One touch in the attack state takes 20, leaving 100 - 20 = 80.
		Assert.Equal(80f, player.Health);
		Assert.True(zb.Z.hitPlayer);

		// Once the wait after the attack is over, it runs after a player who has moved away.
		Host.SetAnimatorState(zb.Anim, 0, "");
		player.transform.position = new Vector3(0, 0, 12);
		Host.RunFor(10f);
		Assert.True(zb.Z.transform.position.z > z + 1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShotZombieIsWoundedScreamsFollowsAfterRecoveringAndDies()
	{
		Zombie zb = null;
		// The player stands 20 m behind, beyond both the ear box and the forward view, so the
		// zombie stays idle until it is shot.
		Host.Build(() => zb = NewZombie(Vector3.zero, NewPlayer(new Vector3(0, 0, -20)).transform));
		Host.Step(2);
		Assert.Equal(TPSA_AI_ZombieBehaviour.Status.Idle, zb.Z.status);

		// One 20-point shot takes the life from 60 to 40.
		Shoot(zb.Body, 20);
		Assert.Equal(40f, zb.Z.Life);
		Assert.True(zb.Anim.GetBool("Wounded"));
		Assert.True(zb.Anim.GetBool("GetHit"));

		// Entering the Hit state on layer 2 plays the hit sound, clears GetHit and sets Scream.
		Host.SetAnimatorState(zb.Anim, 2, "Hit");
		Host.Step();
		Assert.Contains("hit", Host.SoundsPlayed);
		Assert.False(zb.Anim.GetBool("GetHit"));
		Assert.True(zb.Anim.GetBool("Scream"));
		Host.SetAnimatorState(zb.Anim, 2, "");
		Host.SetAnimatorState(zb.Anim, 0, "Scream");
		Host.Step(2);
		Assert.Contains("scream", Host.SoundsPlayed);
		Assert.False(zb.Anim.GetBool("Scream"));
		Assert.Equal(TPSA_AI_ZombieBehaviour.Status.Following, zb.Z.status);

		// Wounded: shots are ignored and it stays put until it has recovered 15 s after the hit.
		Host.SetAnimatorState(zb.Anim, 0, "Wounded");
		Host.Step();
		Assert.False(zb.Anim.GetBool("Wounded"));
		Shoot(zb.Body, 20);
		Assert.Equal(40f, zb.Z.Life);
		Host.RunFor(14f);
		// After 14 s the zombie has still not moved. After 16 s it has moved toward the player at
		// negative z.
		Assert.Equal(0f, zb.Z.transform.position.z, 3);
		Host.RunFor(2f);
		Assert.True(zb.Z.transform.position.z < -1f);   // follows the player once recovered

		// Two more 20-point shots take 40 down to 0.
		Shoot(zb.Body, 20);
		Shoot(zb.Body, 20);
		Assert.True(zb.Z.IsDead);
		Assert.True(zb.Anim.GetBool("Die"));
		Assert.False(zb.Body.enabled);
		Assert.Contains("die", Host.SoundsPlayed);
		Host.SetAnimatorState(zb.Anim, 0, "Die");
		Host.Step();
		Assert.False(zb.Anim.GetBool("Die"));
		Assert.False(zb.Eyes.Active);
		// The zombie object is removed within 13 s of the Die state.
		Host.RunFor(13f);
		Assert.Null(GameObject.Find("Zombie"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AwareToughZombieBlocksForTenSecondsAndMetalTakesNoLife()
	{
		Zombie zb = null;
		// A 200-life zombie sees the player 6 m ahead.
		Host.Build(() => { NewPlayer(new Vector3(0, 0, 6)); zb = NewZombie(Vector3.zero, null, 200f); });
		Host.Step(5);
		Assert.True(zb.Z.SawOrHeardTarget);

		zb.Body.tag = "Metal";
		// A hit on a Metal-tagged body costs no life. The zombie sets Block instead, and Block
		// clears after about 10 s.
		Shoot(zb.Body, 20);
		Assert.Equal(200f, zb.Z.Life);
		Assert.True(zb.Anim.GetBool("Block"));
		Host.RunFor(10.1f);
		Assert.False(zb.Anim.GetBool("Block"));

		zb.Body.tag = "Untagged";
		Shoot(zb.Body, 120);   // down to 80: wounded instead of blocking
		Assert.Equal(80f, zb.Z.Life);
		Assert.False(zb.Anim.GetBool("Block"));
		Assert.True(zb.Anim.GetBool("Wounded"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void VisionConeFansOutFromTheEyeHitsAndSwapsMaterialByStatus()
	{
		TPSA_AI_VisionCone cone = null;
		Material normal = new Material((Shader)null), alert = new Material((Shader)null);
		Host.Build(() =>
		{
			GameObject go = new GameObject("Cone", typeof(MeshFilter), typeof(MeshRenderer));
			go.transform.position = new Vector3(0, 1, 0);
			TPSA_AI_Eyes eyes = go.AddComponent<TPSA_AI_Eyes>();
			// Three rays give four vertices: the eye at the origin plus one end point per ray. The
			// two triangles fan out from vertex 0.
			eyes.rays = 3;
			cone = go.AddComponent<TPSA_AI_VisionCone>();
			cone.normalMaterial = normal; cone.alertMaterial = alert;
			GameObject wall = new GameObject("Wall", typeof(BoxCollider));
			wall.transform.position = new Vector3(0, 1, 5);
			wall.GetComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
		});
		Host.Step(2);

		Mesh mesh = cone.GetComponent<MeshFilter>().mesh;
		Assert.Equal(4, mesh.vertices.Length);
		Assert.Equal(Vector3.zero, mesh.vertices[0]);
		// (-7.071, 0, 7.071) is 10 m at 45° to the left (10 × cos 45°), so an unblocked ray runs
		// 10 m and the cone spans 90°.
		Assert.True(Vector3.Distance(new Vector3(-7.071f, 0, 7.071f), mesh.vertices[1]) < 0.01f);   // left ray, missed
		// The wall is 0.2 m thick and centred at z 5, so the centre ray stops at its front face, z
		// 4.9.
		Assert.True(Vector3.Distance(new Vector3(0, 0, 4.9f), mesh.vertices[2]) < 0.01f);           // centre ray, on the wall
		Assert.True(Vector3.Distance(new Vector3(7.071f, 0, 7.071f), mesh.vertices[3]) < 0.01f);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
		Assert.Same(normal, cone.GetComponent<MeshRenderer>().material);

		// Setting the status to Alert makes the renderer switch to the alert material on the next
		// step.
		cone.status = TPSA_AI_VisionCone.Status.Alert;
		Host.Step();
		Assert.Same(alert, cone.GetComponent<MeshRenderer>().material);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FeetSoundTheGroundOncePerContactOnTheirLayers()
	{
		TPSA_FootstepsSounds foot = null;
		TPSA_AI_FootstepsSounds zombieFoot = null;
		GameObject ground = null, rug = null;
		Host.Build(() =>
		{
			TPSA_Sounds sounds = new GameObject("Sounds").AddComponent<TPSA_Sounds>();
			sounds.FootstepsConcrete = new[] { Clip("player-step") };
			TPSA_AI_Sounds aiSounds = new GameObject("AISounds").AddComponent<TPSA_AI_Sounds>();
			aiSounds.FootstepsConcrete = new[] { Clip("zombie-step") };
			TPSA_PlayerController player = NewPlayer(new Vector3(0, 0, 0));
			player.CurrentSpeed = 0.5f;
			GameObject f = Child(player.gameObject, "Foot", new Vector3(0, -1, 0));
			f.AddComponent<AudioSource>();
			f.AddComponent<BoxCollider>().isTrigger = true;
			foot = f.AddComponent<TPSA_FootstepsSounds>();
			// Both feet listen only to layer 8, which the ground is on and the rug is not.
			foot.PController = player; foot.hitLayer = 1 << 8;
			GameObject zf = new GameObject("ZombieFoot", typeof(AudioSource), typeof(BoxCollider));
			zf.transform.position = new Vector3(3, -1, 0);
			zf.GetComponent<BoxCollider>().isTrigger = true;
			zombieFoot = zf.AddComponent<TPSA_AI_FootstepsSounds>();
			zombieFoot.hitLayer = 1 << 8;
			ground = new GameObject("Ground", typeof(BoxCollider));
			ground.tag = "Concrete"; ground.layer = 8;
			ground.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
			rug = new GameObject("Rug", typeof(BoxCollider));
			rug.tag = "Concrete";
			rug.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
			// Both floors start 10 m down, out of reach of either foot.
			ground.transform.position = rug.transform.position = new Vector3(0, -10, 0);
		});
		Host.Step(2);

		rug.transform.position = new Vector3(0, -1, 0);   // a ground off the feet's layers is silent
		Host.Step(3);
		Assert.Empty(Host.SoundsPlayed);
		rug.transform.position = new Vector3(0, -10, 0);

		// The ground box spans y -1.5 to -0.5, so both feet at y -1 are inside it, and each sounds
		// one step.
		ground.transform.position = new Vector3(0, -1, 0);
		Host.Step(3);
		Assert.Equal(new[] { "player-step", "zombie-step" }, Host.SoundsPlayed.ToArray());
		Assert.Equal(0.92f, foot.FootAudioSource.pitch, 3);   // from the controller's speed 0.5
		Assert.Equal(0.77f, zombieFoot.FootAudioSource.pitch, 3);

		ground.transform.position = new Vector3(0, -10, 0);   // lift and land again at once: too soon
		Host.Step(3);
		ground.transform.position = new Vector3(0, -1, 0);
		Host.Step(3);
		Assert.Equal(2, Host.SoundsPlayed.Count);
		ground.transform.position = new Vector3(0, -10, 0);
		// After 0.6 s off the ground, landing sounds both feet again, which brings the count to 4.
		Host.RunFor(0.6f);
		ground.transform.position = new Vector3(0, -1, 0);
		Host.Step(3);
		Assert.Equal(4, Host.SoundsPlayed.Count);
		Assert.Empty(Host.Errors);
	}
}
