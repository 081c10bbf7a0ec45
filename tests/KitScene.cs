// Shared builder of the shooter kit's player rig as a scene holds it: player, camera, four weapons,
// inventory, GUI, sound and hit-particle libraries, ragdoll prefab and a target wall.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds each received TPSA_Damage's Damage to Taken, so a test can read the total damage that
/// reached the object it sits on; Make puts one on the target wall.
/// </summary>
public class DamageProbe : MonoBehaviour
{
	public float Taken;
	/// <summary>
	/// Nothing here calls this method; Unity calls message methods by their name, so that name is
	/// what links it to whatever sends damage.
	/// </summary>
	void ReceiveDamage(TPSA_Damage d) { Taken += d.Damage; }
}

/// <summary>
/// Builds the rig inside Host.Build and exposes its parts as public fields for tests to drive and
/// inspect; every field stays null until the constructor has run Make.
/// </summary>
public class KitScene
{
	public GameObject Player, Target;
	public TPSA_PlayerController Pc;
	public Animator Anim;
	public TPSA_WeaponController Wc;
	public TPSA_PlayerInventory Inv;
	public TPSA_PlayerCamera Cam;
	public TPSA_PlayerGUI Gui;
	public Transform LookAt, AimTarget, Spine, RightHand, LeftHand, Grip;
	public Image Health;
	public TPSA_WeaponConfig Pistol, Rocket, Grenade, Knife;

	/// <summary>
	/// A one-second mono clip: 44100 samples at 44100 samples per second.
	/// </summary>
	public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
	/// <summary>
	/// A 1x1 texture; only its name matters, so assertions can tell which icon or texture was
	/// assigned.
	/// </summary>
	public static Texture Tex(string name) { return new Texture2D(1, 1) { name = name }; }

	/// <summary>
	/// The position is in world space and the size is set on the collider itself; the wall target
	/// is built with this.
	/// </summary>
	public static GameObject Box(string name, Vector3 position, Vector3 size, string tag = "Untagged")
	{
		GameObject go = new GameObject(name, typeof(BoxCollider)) { tag = tag };
		go.transform.position = position;
		go.GetComponent<BoxCollider>().size = size;
		return go;
	}

	/// <summary>
	/// The parent is set before localPosition, so the offset is measured from the parent rather
	/// than from the world origin.
	/// </summary>
	static Transform Child(string name, Transform parent, Vector3 local)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent);
		t.localPosition = local;
		return t;
	}

	/// <summary>
	/// With no parent the element stays at the scene root; the RectTransform is added before T so
	/// UI components find one.
	/// </summary>
	static T Ui<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
		if (parent != null) go.transform.SetParent(parent);
		return go.GetComponent<T>();
	}

	/// <summary>
	/// The gun sits under the player at (0.2, 1.3, 0.4) and its muzzle 0.4 further along the gun's
	/// local z; that one muzzle serves as both the flash point and the physics spawn point, with 7
	/// bullets, 20 damage and a range of 100 for every weapon.
	/// </summary>
	TPSA_WeaponConfig Weapon(string name, int id, TPSA_BulletType.Type bullet, TPSA_FireType.Type fire)
	{
		Transform gun = Child(name, Player.transform, new Vector3(0.2f, 1.3f, 0.4f));
		Transform muzzle = Child(name + "Muzzle", gun, new Vector3(0, 0, 0.4f));
		return new TPSA_WeaponConfig
		{
			Name = name, WeaponId = id, BulletType = bullet, FireType = fire, Weapon = gun, WeaponGM = gun.gameObject,
			BulletsLeft = 7, Damage = 20, Power = 10, ShootRange = 100, RightHandRotationAdjust = Quaternion.identity,
			MuzzleFlashPosition = muzzle, PhysicsFireObjectPosition = muzzle, WeaponGUI = Tex(name + "-icon"),
			ShootSound = Clip(name + "-shot"), ReloadSound = Clip(name + "-reload"), NoBulletsSound = Clip(name + "-click")
		};
	}

	/// <summary>
	/// A projectile prefab: a 0.2 box collider, a kinematic rigidbody and a fire object that
	/// damages within 3 units and plays its own blast clip.
	/// </summary>
	static GameObject Projectile(string name)
	{
		GameObject p = Host.Prefab(name);
		p.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
		TPSA_PhysicsFireObject f = p.AddComponent<TPSA_PhysicsFireObject>();
		f.SelfRigidBody = p.AddComponent<Rigidbody>(); // as the inspector sets it: here Start comes after FixedUpdate
		f.SelfRigidBody.isKinematic = true;
		// -1 has every bit set, so as a layer mask it covers all layers.
		f.CheckLayer = -1;
		f.DamageRange = 3f;
		f.ImpactAudio = Clip(name + "-blast");
		return p;
	}

	/// <summary>
	/// grounded goes straight to Pc.IsGrounded, so a test can start the player in the air.
	/// </summary>
	public KitScene(bool grounded = true) { Host.Build(() => Make(grounded)); }

	/// <summary>
	/// The player controller is added last, after every object it is wired to exists; the
	/// back-references from the weapon controller, inventory, GUI and melee weapon come after it
	/// because they need Pc.
	/// </summary>
	void Make(bool grounded)
	{
		Player = new GameObject("Player", typeof(CapsuleCollider), typeof(Rigidbody), typeof(Animator), typeof(LineRenderer), typeof(TPSA_AimController));
		Player.tag = "Player";
		CapsuleCollider capsule = Player.GetComponent<CapsuleCollider>();
		// A capsule 1.8 tall centred at y 0.9 reaches from 0.9 − 0.9 = 0 to 1.8, so its bottom
		// sits on the player's origin.
		capsule.center = new Vector3(0, 0.9f, 0); capsule.height = 1.8f; capsule.radius = 0.3f;
		Player.GetComponent<Rigidbody>().isKinematic = true;
		Anim = Player.GetComponent<Animator>();
		// LookAt at (0.6, 1.6, 0) shares x and y with the wall's centre (0.6, 1.6, 10), so a ray
		// from it straight along +z hits the wall 10 units ahead.
		LookAt = Child("LookAt", Player.transform, new Vector3(0.6f, 1.6f, 0));
		Spine = Child("Spine", Player.transform, new Vector3(0, 1.2f, 0));
		Spine.localRotation = Quaternion.Euler(0, 0, 10);
		RightHand = Child("RightHand", Player.transform, new Vector3(0.3f, 1.3f, 0.3f));
		Transform upper = Child("LeftUpperArm", Player.transform, new Vector3(-0.3f, 1.5f, 0));
		// Upper arm, forearm and hand each sit 0.3 below the last, putting the hand at (−0.3, 0.9,
		// 0) in world space; the solver's forearm is read back as LeftHand.parent.
		LeftHand = Child("LeftHand", Child("LeftForearm", upper, new Vector3(0, -0.3f, 0)), new Vector3(0, -0.3f, 0));
		// Left at the scene root, not under the player, so moving the player does not drag the aim
		// target.
		AimTarget = new GameObject("AimTarget").transform;

		GameObject camera = new GameObject("MainCamera", typeof(Camera), typeof(TPSA_PlayerCamera));
		// The tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		Cam = camera.GetComponent<TPSA_PlayerCamera>();
		Cam.LookAt = LookAt; Cam.AimTarget = AimTarget;

		TPSA_AimController aim = Player.GetComponent<TPSA_AimController>();
		aim.PCamera = Cam; aim.Character = Player.transform; aim.MiddleSpine = Spine; aim.RightHand = RightHand; aim.AimTarget = AimTarget;
		TPSA_IKArmSolver ik = upper.gameObject.AddComponent<TPSA_IKArmSolver>();
		ik.upperArm = upper; ik.forearm = LeftHand.parent; ik.hand = LeftHand;

		Wc = Child("WeaponController", Player.transform, Vector3.zero).gameObject.AddComponent<TPSA_WeaponController>();
		// -1 again means every layer is valid for hits.
		Wc.ValidLayers = -1;
		Wc.Crosshair = Tex("crosshair"); Wc.ScopeTexture = Tex("scope");
		Pistol = Weapon("Pistol", 1, TPSA_BulletType.Type.Pistol, TPSA_FireType.Type.Raycast);
		Pistol.UseScope = true;
		Pistol.MuzzleFlash = Host.Prefab("MuzzleFlash");
		// The grip is 0.2 to the gun's left; as the pistol's LeftHandIK it is where the arm solver
		// pulls the left hand.
		Grip = Child("Grip", Pistol.Weapon, new Vector3(-0.2f, 0, 0));
		Pistol.LeftHandIK = Grip;
		Rocket = Weapon("Rocket", 2, TPSA_BulletType.Type.RocketLauncher, TPSA_FireType.Type.Physics);
		Rocket.PhysicsFireObject = Projectile("RocketShell");
		Grenade = Weapon("Grenade", 3, TPSA_BulletType.Type.Grenade, TPSA_FireType.Type.Trajectory);
		Grenade.PhysicsFireObject = Projectile("GrenadeShell");
		// The knife has no bullet or fire type; its melee ray runs from the muzzle point to a tip
		// 1.5 along the gun's z.
		Knife = Weapon("Knife", 4, TPSA_BulletType.Type.None, TPSA_FireType.Type.None);
		Knife.MeleeRayStartPoint = Knife.MuzzleFlashPosition;
		Knife.MeleeRayEndPoint = Child("KnifeTip", Knife.Weapon, new Vector3(0, 0, 1.5f));
		// The array order puts WeaponId 1 to 4 at indices 0 to 3.
		Wc.Weapons = new[] { Pistol, Rocket, Grenade, Knife };
		TPSA_MeleeWeapon melee = Wc.gameObject.AddComponent<TPSA_MeleeWeapon>();
		melee.hitLayer = -1;

		// Each inventory slot is built from this prefab, with Background, Icon and Count children.
		GameObject slot = Host.MakePrefab(new GameObject("Slot", typeof(RectTransform)));
		Ui<RawImage>("Background", slot.transform); Ui<RawImage>("Icon", slot.transform); Ui<Text>("Count", slot.transform);
		Inv = new GameObject("Inventory").AddComponent<TPSA_PlayerInventory>();
		Inv.SlotPrefab = slot;
		Inv.SelectedSlotPrefab = new GameObject("SelectedSlot", typeof(RectTransform), typeof(TPSA_InventorySelectedItem));
		Inv.LeftUpPanel = new GameObject("ItemsPanel");
		Inv.ItemsList = Child("ItemsList", Inv.LeftUpPanel.transform, Vector3.zero).gameObject;
		Inv.LeftDownPanel = new GameObject("WeaponsPanel");
		Inv.WeaponsList = Child("WeaponsList", Inv.LeftDownPanel.transform, Vector3.zero).gameObject;
		Inv.RightUpPanel = new GameObject("DescriptionPanel");
		Inv.ItemDescriptionName = Ui<Text>("ItemName");
		Inv.ItemDescription = Ui<Text>("ItemDescription");
		Inv.ItemDescriptionImage = Ui<RawImage>("ItemImage");

		Gui = new GameObject("PlayerGUI").AddComponent<TPSA_PlayerGUI>();
		Gui.Bullets = Ui<Text>("Bullets");
		Gui.Weapon = Ui<RawImage>("WeaponIcon");
		Gui.WeaponBullets = new[] { Tex("bullets-0"), Tex("bullets-1"), Tex("bullets-many") };
		Gui.WeaponBulletsSource = Ui<RawImage>("BulletsImage");
		Health = Ui<Image>("HealthCircle");
		// HealthCircle is a non-public instance field, so it is set by reflection; if it were
		// renamed, GetField would return null and SetValue would throw.
		Gui.GetType().GetField("HealthCircle", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Gui, Health);
		Gui.PickupMessage = Ui<RawImage>("PickupMessage");
		Gui.PickupMessage.gameObject.SetActive(false);
		Gui.PickupMessageTexture = Ui<RawImage>("PickupTexture");
		Gui.PickupMessageObjectName = Ui<Text>("PickupName");

		TPSA_Sounds sounds = new GameObject("Sounds").AddComponent<TPSA_Sounds>();
		sounds.WeaponShootFX = new[] { Clip("shot-fx") };
		sounds.HitConcrete = new[] { Clip("hit-concrete") };
		sounds.HitBody = new[] { Clip("hit-body") };
		// Wood, metal and gravel share one empty array, so only concrete and body hits have a
		// sound.
		sounds.HitWood = sounds.HitMetal = sounds.HitGravel = new AudioClip[0];
		TPSA_HitParticle particles = new GameObject("HitParticles").AddComponent<TPSA_HitParticle>();
		particles.ConcreteParticle = Host.Prefab("ConcreteHit");
		particles.BodyParticle = Host.Prefab("BloodHit");

		GameObject ragdoll = Host.Prefab("Ragdoll");
		// The ragdoll prefab gets a LeftHand child.
		new GameObject("LeftHand").transform.SetParent(ragdoll.transform);

		// The Concrete tag selects the concrete hit sound and particle for shots at the wall.
		Target = Box("Wall", new Vector3(0.6f, 1.6f, 10f), new Vector3(4f, 4f, 1f), "Concrete");
		Target.AddComponent<DamageProbe>();

		Pc = Player.AddComponent<TPSA_PlayerController>();
		Pc.PCollider = capsule; Pc.IKArmSolverLeft = ik; Pc.PWController = Wc; Pc.PCamera = Cam; Pc.PInventory = Inv;
		Pc.RagDoll = ragdoll; Pc.PredictionLine = Player.GetComponent<LineRenderer>(); Pc.IsGrounded = grounded;
		Wc.PController = Pc; Inv.PController = Pc; Gui.PController = Pc; melee.Pc = Pc;
	}

	/// <summary>The animator's state on a layer, as the controller asset would put it.</summary>
	public void State(string tag, float time = 0.5f, int layer = 0, bool inTransition = false)
	{
		// One frame is stepped after setting the state, so scripts read it on their next update.
		Host.SetAnimatorState(Anim, layer, tag, time, inTransition);
		Host.Step();
	}

	/// <summary>
	/// Hold presses without releasing and then steps the frames, 2 by default; Release steps one
	/// frame after letting go.
	/// </summary>
	public void Hold(string button, int frames = 2) { Host.ButtonDown(button); Host.Step(frames); }
	public void Release(string button) { Host.ButtonUp(button); Host.Step(); }
}
