// The third-person shooter kit on the player rig of KitScene: keys, mouse buttons and
// axes through Host, and the animator states the controller waits for set as the asset would.
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests build a fresh rig through Kit, drive it only through Host keys, mouse buttons, axes
/// and frame steps, set animator states by hand with k.State, then read animator parameters and
/// controller fields back.
/// </summary>
public class ShooterKitTests : GameTest
{
	/// <summary>
	/// Directions come from rotations and positions from physics steps, so vectors are compared
	/// within a distance of 0.01, and the failure message prints both.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 0.01f, a + " vs " + b); }

	/// <summary>
	/// Builds the rig, lets one frame run, marks ownership from the names given, then presses
	/// Alpha2 next times. Kit(1, "Pistol") ends on the pistol and Kit(2, "Pistol", "Rocket") on the
	/// rocket, so each press moves from unarmed to the next owned weapon in list order.
	/// </summary>
	static KitScene Kit(int next = 0, params string[] owned)
	{
		KitScene k = new KitScene();
		// The frame runs before the ownership loop, so the flags set below are the ones in force
		// for every later frame.
		Host.Step();
		// IndexOf gives -1 for a name not passed, so every weapon left out is marked not owned,
		// and Kit() with no names leaves the player unarmed.
		foreach (TPSA_WeaponConfig w in k.Wc.Weapons) w.HasWeapon = System.Array.IndexOf(owned, w.Name) >= 0;
		for (int i = 0; i < next; i++) Host.PressKey(KeyCode.Alpha2);
		return k;
	}

	[Fact]
	public void CrouchRollAndSlide()
	{
		KitScene k = Kit();
		// C toggles crouching, so the second press stands the player up again.
		Host.PressKey(KeyCode.C);
		Assert.True(k.Anim.GetBool("Crouch"));
		Host.PressKey(KeyCode.C);
		Assert.False(k.Anim.GetBool("Crouch"));

		// At the default speed, with Horizontal held at 1, Space rolls, and the side is reported
		// as RollSide 1.
		Host.SetAxis("Horizontal", 1f);
		Host.PressKey(KeyCode.Space);
		Assert.True(k.Anim.GetBool("Roll"));
		Assert.Equal(1, k.Anim.GetInteger("RollSide"));
		// The Roll bool stays set until the animator is in the Roll state. Idle is entered before
		// the next Space press.
		k.State("Roll");
		Assert.False(k.Anim.GetBool("Roll"));
		k.State("Idle");

		// At CurrentSpeed 1.5 the same Space key slides instead of rolling.
		k.Pc.CurrentSpeed = 1.5f;
		float pivot = k.LookAt.position.y;
		Host.PressKey(KeyCode.Space);
		Assert.True(k.Anim.GetBool("Slide"));
		// At 0.3 of the Slide state the bool is cleared, the collider is 0.15 high and the look-at
		// pivot is 2.5 lower than before the slide. At 0.8 the collider is back to its 1.8 height.
		k.State("Slide", 0.3f);
		Assert.False(k.Anim.GetBool("Slide"));
		Assert.Equal(0.15f, k.Pc.PCollider.height);
		// The moved pivot height is a float, so it is compared to three decimal places.
		Assert.Equal(pivot - 2.5f, k.LookAt.position.y, 3);
		k.State("Slide", 0.8f);
		Assert.Equal(1.8f, k.Pc.PCollider.height);
		// Host.Errors gathers errors logged during the test, so the whole sequence must have
		// logged none.
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CoverFacesALowWallAimsOverItAndSOrWAtItsEndLeaves()
	{
		KitScene k = Kit(1, "Pistol");
		// The player is turned to face +x, toward the wall built next.
		k.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The wall's centre is 0.6 ahead and its size is 0.4 × 1.2 × 4, so it spans x 0.4 to 0.8,
		// reaches 1.2 high and runs from z -2 to z 2.
		KitScene.Box("LowWall", new Vector3(0.6f, 0.6f, 0), new Vector3(0.4f, 1.2f, 4f));
		// X both enters cover and crouches, and it turns the player to face the wall, so forward
		// is +x.
		Host.PressKey(KeyCode.X);
		Assert.True(k.Pc.IsInCover && k.Pc.IsCrouched);
		Near(Vector3.right, k.Player.transform.forward);
		Assert.True(k.Anim.GetBool("InCover"));
		k.State("StartCover");
		Assert.False(k.Anim.GetBool("StartCover"));
		// Holding the right mouse button (1) for a frame aims over the low wall, which stands the
		// player up out of the crouch.
		Host.MouseDown(Vector2.zero, 1);
		Host.Step();
		Assert.True(k.Pc.IsAimedInCover && !k.Pc.IsCrouched);
		Host.MouseUp(Vector2.zero, 1);
		// After release, 0.4 s is enough to crouch again while still facing the wall.
		Host.RunFor(0.4f);
		Assert.True(k.Pc.IsCrouched);
		Near(Vector3.right, k.Player.transform.forward);
		// In the middle of the wall W keeps cover. S then leaves it and clears InCover.
		Host.PressKey(KeyCode.W);
		Assert.True(k.Pc.IsInCover);
		Host.PressKey(KeyCode.S);
		Assert.False(k.Anim.GetBool("InCover"));

		// Back in the Cover state at z 1.5, half a unit from the wall's end at z 2, X reports
		// CoverSide -1. There W leaves cover instead of keeping it.
		k.State("Cover");
		k.Player.transform.position = new Vector3(0, 0, 1.5f);
		Host.PressKey(KeyCode.X);
		Assert.Equal(-1, k.Anim.GetInteger("CoverSide"));
		Host.PressKey(KeyCode.W);
		Assert.False(k.Pc.IsInCover);
	}

	[Fact]
	public void StepOverAJumpObjectFacingIt()
	{
		KitScene k = Kit();
		k.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The crate is 0.6 high and centred 0.6 ahead of the player, who is turned to face it.
		// TPSA_JumpObject is the component E reacts to.
		KitScene.Box("Crate", new Vector3(0.6f, 0.3f, 0), new Vector3(0.4f, 0.6f, 1f)).AddComponent<TPSA_JumpObject>();
		Host.PressKey(KeyCode.E);
		Assert.True(k.Anim.GetBool("JumpOver"));
		Near(Vector3.right, k.Player.transform.forward);
		// At 0.05 of Jump the bool is cleared, the body is already above y 0.05 and the collider
		// is down to 0.15. By 0.7 the collider is 1.8 again.
		k.State("Jump", 0.05f);
		Assert.False(k.Anim.GetBool("JumpOver"));
		Assert.True(k.Player.transform.position.y > 0.05f);
		Assert.Equal(0.15f, k.Pc.PCollider.height);
		k.State("Jump", 0.7f);
		Assert.Equal(1.8f, k.Pc.PCollider.height);
	}

	[Fact]
	public void PushingAPushObjectPutsBothHandsOnIt()
	{
		KitScene k = Kit(1, "Pistol");
		// The crate's collider hangs under a kinematic Rigidbody, and the push object points at
		// that body through ParentRigidbody.
		Rigidbody body = new GameObject("CrateBody").AddComponent<Rigidbody>();
		body.isKinematic = true;
		// Centred 1 ahead with depth 0.6, the crate's near face is at z 0.7. Both hand targets sit
		// there, 0.8 apart at height 1.2.
		GameObject crate = KitScene.Box("Crate", new Vector3(0, 1.2f, 1f), new Vector3(2f, 2.4f, 0.6f));
		crate.transform.SetParent(body.transform);
		TPSA_PushObject push = crate.AddComponent<TPSA_PushObject>();
		push.ParentRigidbody = body;
		push.LeftHandPosition = new GameObject("L").transform;
		push.RightHandPosition = new GameObject("R").transform;
		push.LeftHandPosition.position = new Vector3(-0.4f, 1.2f, 0.7f);
		push.RightHandPosition.position = new Vector3(0.4f, 1.2f, 0.7f);
		// Moving at speed 1 into the crate for two frames starts pushing: Weapon drops from the
		// pistol's 1 to 0 and both IK goals sit on the hand targets. At speed 0 pushing stops and
		// Weapon is 1 again.
		k.Pc.CurrentSpeed = 1f;
		Host.Step(2);
		Assert.True(k.Anim.GetBool("Push"));
		Assert.Equal(0, k.Anim.GetInteger("Weapon"));
		Assert.Equal(push.LeftHandPosition.position, k.Anim.GetIKPosition(AvatarIKGoal.LeftHand));
		Assert.Equal(push.RightHandPosition.position, k.Anim.GetIKPosition(AvatarIKGoal.RightHand));
		k.Pc.CurrentSpeed = 0f;
		Host.Step(2);
		Assert.False(k.Anim.GetBool("Push"));
		Assert.Equal(1, k.Anim.GetInteger("Weapon"));
	}

	[Fact]
	public void FallUntilTheGroundPointThenLand()
	{
		// Here the rig is built with false and the test adds its own feet trigger. With nothing
		// under it, the player is falling after two frames.
		KitScene k = new KitScene(false);
		GameObject feet = KitScene.Box("Feet", Vector3.zero, new Vector3(0.4f, 0.2f, 0.4f));
		feet.GetComponent<BoxCollider>().isTrigger = true;
		feet.transform.SetParent(k.Player.transform);
		feet.AddComponent<CharacterTrigger>();
		Host.Step(2);
		Assert.True(k.Anim.GetBool("Fall"));
		// Crouching is refused while falling.
		Host.PressKey(KeyCode.C);
		Assert.False(k.Pc.IsCrouched);
		// The ground's top is at y 0 and it carries the GroundPoint tag. Three frames later Fall
		// is cleared and Land is set.
		KitScene.Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(10f, 1f, 10f), "GroundPoint");
		Host.Step(3);
		Assert.False(k.Anim.GetBool("Fall"));
		Assert.True(k.Anim.GetBool("Land"));
		// Once the Land state clears the Land bool, C crouches again.
		k.State("Land");
		Assert.False(k.Anim.GetBool("Land"));
		Host.PressKey(KeyCode.C);
		Assert.True(k.Pc.IsCrouched);
	}

	[Fact]
	public void SwitchAimScopeAndARaycastShotDamagesTheWall()
	{
		// Two Alpha2 presses select the rocket. Alpha1 steps back to the previous owned weapon,
		// the pistol with WeaponId 1, showing its model and hiding the rocket's.
		KitScene k = Kit(2, "Pistol", "Rocket");
		Assert.Same(k.Rocket, k.Wc.CurrentSelectedWeapon);
		Host.PressKey(KeyCode.Alpha1);
		Assert.Equal(1, k.Pc.WeaponId);
		Assert.True(k.Pistol.WeaponGM.activeSelf);
		Assert.False(k.Rocket.WeaponGM.activeSelf);

		// Holding Fire2 aims, which draws the crosshair texture.
		k.Hold("Fire2");
		Assert.Contains(Host.GuiDrawn, l => l.StartsWith("Texture: crosshair"));
		Assert.Equal("Untagged", k.Wc.tag); // the aimed-at wall's tag stays the wall's
		// One frame of Fire1 fires one shot: the target takes 20 and the pistol's clip goes from 7
		// to 6. The sounds are named after the weapon and the hit surface.
		k.Hold("Fire1", 1);
		k.Release("Fire1");
		Assert.Equal(20f, k.Target.GetComponent<DamageProbe>().Taken);
		Assert.Equal(6, k.Pistol.BulletsLeft);
		Assert.Contains("Pistol-shot", Host.SoundsPlayed);
		Assert.Contains("hit-concrete", Host.SoundsPlayed);
		// The impact effect is parented to the target, and the muzzle flash to the muzzle
		// position.
		Assert.NotNull(k.Target.transform.Find("ConcreteHit(Clone)"));
		Assert.NotNull(k.Pistol.MuzzleFlashPosition.Find("MuzzleFlash(Clone)"));

		// The middle button (2) turns on the scope, giving a field of view of 8 and the scope
		// texture. Letting go of Fire2 puts the view back to 60 and draws no GUI at all.
		Host.MouseDown(Vector2.zero, 2);
		Host.Step(2);
		Assert.Equal(8f, k.Cam.CameraObject.fieldOfView);
		Assert.Contains(Host.GuiDrawn, l => l.StartsWith("Texture: scope"));
		k.Release("Fire2");
		Assert.Equal(60f, k.Cam.CameraObject.fieldOfView);
		Assert.Empty(Host.GuiDrawn);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FromUnarmedNextAndPreviousSelectTheFirstAndLastOwnedWeapon()
	{
		// With Rocket and Grenade owned, one Alpha2 selects the rocket. The next two presses go to
		// the grenade and then to unarmed.
		KitScene k = Kit(1, "Rocket", "Grenade");
		Assert.Same(k.Rocket, k.Wc.CurrentSelectedWeapon);
		Host.PressKey(KeyCode.Alpha2);
		Host.PressKey(KeyCode.Alpha2);
		Assert.False(k.Wc.HasWeaponSelected());
		// From unarmed, Alpha1 wraps round to the last owned weapon, the grenade.
		Host.PressKey(KeyCode.Alpha1);
		Assert.Same(k.Grenade, k.Wc.CurrentSelectedWeapon);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AHeldGrenadeShowsItsPathAndIsThrown()
	{
		// Two Alpha2 presses pass the pistol and select the grenade. Aiming with it draws the
		// throw path as a line of more than ten points.
		KitScene k = Kit(2, "Pistol", "Grenade");
		k.Hold("Fire2");
		Assert.True(k.Pc.IsHoldingGrenade);
		Assert.True(k.Pc.PredictionLine.enabled && k.Pc.PredictionLine.positionCount > 10);
		// One frame of Fire1 and 0.1 s throw one grenade (7 to 6). The spawned shell is no longer
		// kinematic and flies forward along +z and upward.
		k.Hold("Fire1", 1);
		Host.RunFor(0.1f);
		Assert.Equal(6, k.Grenade.BulletsLeft);
		Rigidbody rb = GameObject.Find("GrenadeShell(Clone)").GetComponent<Rigidbody>();
		Assert.True(!rb.isKinematic && rb.velocity.z > 1f && rb.velocity.y > 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEmptyClipClicksWithoutABulletBoxAndReloadsWithOne()
	{
		KitScene k = Kit(1, "Pistol");
		// With an empty clip and no bullet box, firing only clicks, exactly once, and no reload
		// starts.
		k.Pistol.BulletsLeft = 0;
		k.Hold("Fire2");
		k.Hold("Fire1");
		Assert.Single(Host.SoundsPlayed, "Pistol-click");
		Assert.False(k.Pc.IsReloading);
		// Once a bullet box is in the inventory, two frames set Reload without another key. The
		// target has taken nothing because no shot went out.
		k.Inv.AddItem("9mm Box", 1, TPSA_Object.Type.BulletBox, "", 1, null);
		Host.Step(2);
		Assert.True(k.Anim.GetBool("Reload"));
		Assert.Equal(0f, k.Target.GetComponent<DamageProbe>().Taken);
	}

	[Fact]
	public void TheKnifeHurtsWhatItsBladeTouchesOnlyWhileAttacking()
	{
		// From unarmed, Alpha1 selects the last owned weapon, here the knife alone.
		KitScene k = Kit(0, "Knife");
		Host.PressKey(KeyCode.Alpha1);
		// The zombie, tagged Enemy, sits within the blade's reach. Two idle frames do no harm;
		// only the attack from Fire1 does 20 or more and leaves blood on it.
		GameObject zombie = KitScene.Box("Zombie", new Vector3(0.2f, 1.3f, 1.8f), Vector3.one * 0.5f, "Enemy");
		DamageProbe probe = zombie.AddComponent<DamageProbe>();
		Host.Step(2);
		Assert.Equal(0f, probe.Taken);
		k.Hold("Fire1");
		Assert.True(k.Anim.GetBool("Attack"));
		Assert.True(probe.Taken >= 20f);
		Assert.NotNull(zombie.transform.Find("BloodHit(Clone)"));
	}

	[Fact]
	public void ShotsWaitTheTimeoutAndAThingTooCloseBlocksThem()
	{
		KitScene k = Kit(1, "Pistol");
		k.Hold("Fire2");
		// Eighteen frames of Fire1 fire only twice (7 to 5), so shots are spaced by a timeout
		// rather than one per frame.
		k.Hold("Fire1", 18);
		Assert.Equal(5, k.Pistol.BulletsLeft);
		k.Release("Fire1");
		// A Wood box 2 ahead at aim height is too close to shoot past: Fire1 sets CantAim and
		// spends no bullet.
		KitScene.Box("Door", new Vector3(0.6f, 1.6f, 2f), Vector3.one, "Wood");
		k.Hold("Fire1");
		Assert.True(k.Anim.GetBool("CantAim"));
		Assert.Equal(5, k.Pistol.BulletsLeft);
	}

	[Fact]
	public void ReloadTakesOneBulletBoxWhenTheAnimationEnds()
	{
		KitScene k = Kit(1, "Pistol");
		// R does nothing with a full clip, and nothing with 2 bullets and no box.
		Host.PressKey(KeyCode.R);
		k.Pistol.BulletsLeft = 2;
		Host.PressKey(KeyCode.R);
		Assert.False(k.Pc.IsReloading);
		// With two boxes, R starts reloading and plays the reload sound.
		k.Inv.AddItem("9mm Box", 1, TPSA_Object.Type.BulletBox, "", 2, null);
		Host.PressKey(KeyCode.R);
		Assert.True(k.Pc.IsReloading);
		Assert.Contains("Pistol-reload", Host.SoundsPlayed);
		// At 0.1 of Reload the bool is cleared but the clip still holds 2. Only the final State
		// call, at 0.9 with true, ends the reload: it fills the clip to 7 and uses one box of the
		// two.
		k.State("Reload", 0.1f, 2);
		Host.RunFor(0.2f);
		Assert.False(k.Anim.GetBool("Reload"));
		Assert.Equal(2, k.Pistol.BulletsLeft);
		k.State("Reload", 0.9f, 2, true);
		Host.RunFor(0.2f);
		Assert.False(k.Pc.IsReloading);
		Assert.Equal(7, k.Pistol.BulletsLeft);
		Assert.Equal(1, k.Inv.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, 1).Qtd);
	}

	/// <summary>
	/// Places a trigger cube half a unit ahead, lets three frames notice it, presses E and checks
	/// the middle pick-up, then stops at 0.2 of PickObject. Callers set Id, BulletType and Quantity
	/// after it returns, so those fields are read later, when Picked runs the state on.
	/// </summary>
	static TPSA_PickObject Pick(KitScene k, TPSA_Object.Type type, string name)
	{
		GameObject go = KitScene.Box(name, new Vector3(0, 0.5f, 0.5f), Vector3.one);
		go.GetComponent<BoxCollider>().isTrigger = true;
		TPSA_PickObject pick = go.AddComponent<TPSA_PickObject>();
		pick.Type = type; pick.Name = name; pick.ShowPickupMessage = true; pick.PickPosition = TPSA_PickPosition.Position.Middle;
		Host.Step(3);
		Host.PressKey(KeyCode.E);
		Assert.True(k.Anim.GetBool("PickMiddle"));
		k.State("PickObject", 0.2f);
		return pick;
	}
	/// <summary>
	/// Runs PickObject on to 0.5, where the item is taken, and returns to Idle.
	/// </summary>
	static void Picked(KitScene k) { k.State("PickObject", 0.5f); k.State("Idle"); }

	[Fact]
	public void PickingUpAWeaponArmsItStoresItAndShowsTheMessage()
	{
		KitScene k = Kit();
		TPSA_PickObject pick = Pick(k, TPSA_Object.Type.Weapon, "Rocket Launcher");
		pick.Id = 2;
		Picked(k);
		// A destroyed object compares false, so the pick object is gone. Its Id 2 armed the rocket
		// and went into weapon slot 0.
		Assert.False(pick);
		Assert.Same(k.Rocket, k.Wc.CurrentSelectedWeapon);
		Assert.Equal(2, k.Inv.Weapons[0].Id);
		Assert.True(k.Gui.PickupMessage.gameObject.activeSelf);
		Assert.Equal("Rocket Launcher", k.Gui.PickupMessageObjectName.text);
		// The message shows the object's name and is hidden again within 2.1 s.
		Host.RunFor(2.1f);
		Assert.False(k.Gui.PickupMessage.gameObject.activeSelf);
	}

	[Fact]
	public void ABulletBoxIsStoredUnderItsWeaponAndAnItemUnderItsId()
	{
		KitScene k = Kit();
		TPSA_PickObject box = Pick(k, TPSA_Object.Type.BulletBox, "9mm Box");
		// BulletType Pistol files the box under weapon id 1, where it is found by type and 1 with
		// quantity 2. The bandage is found by type alone and keeps its Id 9.
		box.BulletType = TPSA_BulletType.Type.Pistol;
		box.Quantity = 2;
		Picked(k);
		Pick(k, TPSA_Object.Type.Bandage, "Bandage").Id = 9;
		Picked(k);
		Assert.Equal(2, k.Inv.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, 1).Qtd);
		Assert.Equal(9, k.Inv.GetIInventoryItemByType(TPSA_Object.Type.Bandage).Id);
	}

	[Fact]
	public void HealingUsesOneBandageForHalfTheHealthOncePerAnimation()
	{
		KitScene k = Kit();
		// At health 30, G without a bandage does not heal.
		k.Pc.Health = 30f;
		Host.PressKey(KeyCode.G);
		Assert.False(k.Pc.IsHealing);
		// With two bandages G sets Heal. At 0.3 nothing is healed yet; by 0.6 and 0.9 health is
		// 80, so 50 was added once and only one bandage was used.
		k.Inv.AddItem("Bandage", 9, TPSA_Object.Type.Bandage, "", 2, null);
		Host.PressKey(KeyCode.G);
		Assert.True(k.Anim.GetBool("Heal"));
		k.State("Heal", 0.3f, 2);
		Assert.Equal(30f, k.Pc.Health);
		k.State("Heal", 0.6f, 2);
		k.State("Heal", 0.9f, 2);
		Assert.Equal(80f, k.Pc.Health);
		Assert.Equal(1, k.Inv.Items[0].Qtd);
	}

	[Fact]
	public void DamageOncePerHitStateAndDeathLeavesARagdoll()
	{
		KitScene k = Kit();
		// The ray starts 5 ahead at height 1 and points back at the player, who faces +z. The test
		// expects HitSide 1 for it.
		TPSA_Damage blow = new TPSA_Damage { Damage = 30f, ray = new Ray(new Vector3(0, 1, 5), Vector3.back) };
		// Sent upwards from the collider, the message reaches the controller: 30 damage takes
		// health from 100 to 70 and sets GetHit.
		k.Pc.PCollider.SendMessageUpwards("ReceiveDamage", blow);
		Assert.Equal(70f, k.Pc.Health);
		Assert.True(k.Anim.GetBool("GetHit"));
		Assert.Equal(1, k.Anim.GetInteger("HitSide"));
		k.State("Hit");
		Assert.False(k.Anim.GetBool("GetHit"));
		// A second blow while in the Hit state is ignored, so health stays 70.
		k.Pc.ReceiveDamage(blow);
		Assert.Equal(70f, k.Pc.Health);
		k.State("Idle");
		// After Idle, 80 more damage exceeds the 70 left. The player is deactivated and the
		// spawned ragdoll takes the bone positions, checked on LeftHand.
		Vector3 hand = k.LeftHand.position;
		blow.Damage = 80f;
		k.Pc.ReceiveDamage(blow);
		Assert.False(k.Player.activeSelf);
		Assert.Equal(hand, GameObject.Find("Ragdoll(Clone)").transform.Find("LeftHand").position);
	}

	[Fact]
	public void InventoryOpensWithIAndKeepsStacksWeaponsAndMoves()
	{
		KitScene k = Kit();
		TPSA_PlayerInventory inv = k.Inv;
		Host.PressKey(KeyCode.I);
		Assert.True(inv.LeftUpPanel.activeSelf);
		Assert.False(k.Cam.CanControll);
		Host.PressKey(KeyCode.C);
		Assert.False(k.Pc.IsCrouched);

		Texture icon = KitScene.Tex("bandage-icon");
		// Two bandage stacks with the same id merge to 3, and one use leaves 2, shown in slot 0.
		// The bullet box lands in slot 1.
		inv.AddItem("Bandage", 9, TPSA_Object.Type.Bandage, "Stops bleeding", 1, icon);
		inv.AddItem("9mm Box", 1, TPSA_Object.Type.BulletBox, "", 1, null);
		inv.AddItem("Bandage", 9, TPSA_Object.Type.Bandage, "Stops bleeding", 2, icon);
		inv.UseItem("Bandage", 9, TPSA_Object.Type.Bandage);
		Assert.Equal("2", inv.Items[0].ItemQtd.text);
		// AddWeapon by id 1 stores the weapon's name, Pistol, rather than the text passed.
		// Dropping it leaves the slot empty.
		inv.AddWeapon(1, "A pistol", null);
		Assert.Equal("Pistol", inv.Weapons[0].Name);
		inv.DropWeapon(1);
		Assert.True(inv.Weapons[0].Empty);

		Host.Step();
		// Hovering a filled slot shows its name with quantity and its icon. Hovering empty slot 5
		// clears the name and moves the selection frame to position 5.
		Host.PointerEnter(inv.Items[0].gameObject);
		Assert.Equal("Bandage  x2", inv.ItemDescriptionName.text);
		Assert.Same(icon, inv.ItemDescriptionImage.texture);
		Host.PointerEnter(inv.Items[5].gameObject);
		Assert.Equal("", inv.ItemDescriptionName.text);
		Assert.Equal(5, inv.SelectedSlotPrefab.GetComponent<TPSA_InventorySelectedItem>().SelectedItemPosition);

		// Moving slot 0 onto the filled slot 1 swaps them, so the bandage is at position 1 and the
		// box at 0. Moving onto empty slot 4 carries the stack over: the emptied slot ends locked
		// with a blank quantity, and the filled one ends unlocked.
		inv.SetMovingItem(inv.Items[0]);
		inv.MoveItem(inv.Items[1]);
		Assert.Equal("Bandage", inv.GetIInventoryItemByPosition(1).Name);
		Assert.Same(inv.Items[0], inv.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, 1));
		inv.SetMovingItem(inv.Items[1]);
		inv.MoveItem(inv.Items[4]);
		Assert.False(inv.Items[4].Empty || inv.Items[4].Locked);
		Assert.Equal("2", inv.Items[4].ItemQtd.text);
		Assert.True(inv.Items[1].Empty && inv.Items[1].Locked);
		Assert.Equal("", inv.Items[1].ItemQtd.text);

		Host.PressKey(KeyCode.I);
		Assert.False(inv.LeftUpPanel.activeSelf);
		Assert.True(k.Pc.CanControll);
	}

	[Fact]
	public void TheGuiShowsBulletsWeaponIconAndHealth()
	{
		KitScene k = Kit(1, "Pistol");
		k.Inv.AddItem("9mm Box", 1, TPSA_Object.Type.BulletBox, "", 2, null);
		k.Pc.Health = 25f;
		Host.Step(2);
		// With two boxes the text reads 7 in the clip over 14 in reserve, that is two boxes of 7.
		// Health 25 out of 100 fills a quarter of the bar.
		Assert.Equal("7 / 14", k.Gui.Bullets.text);
		Assert.Equal("Pistol-icon", k.Gui.Weapon.texture.name);
		Assert.Equal("bullets-many", k.Gui.WeaponBulletsSource.texture.name);
		Assert.Equal(0.25f, k.Health.fillAmount);
		// Alpha2 from the pistol goes to unarmed, hiding the weapon icon and the count and showing
		// the zero-bullets texture.
		Host.PressKey(KeyCode.Alpha2);
		Assert.False(k.Gui.Weapon.enabled || k.Gui.Bullets.enabled);
		Assert.Equal("bullets-0", k.Gui.WeaponBulletsSource.texture.name);
	}

	[Fact]
	public void ARocketBlastDamagesAndPushesWhatIsInRangeOnly()
	{
		KitScene k = Kit(2, "Pistol", "Rocket");
		// Without gravity the rocket shell flies straight along +z from the muzzle.
		k.Rocket.PhysicsFireObject.GetComponent<Rigidbody>().useGravity = false;
		// The crate, off to the side at x 2 near the target, should be pushed toward +x by the
		// blast. The probe at x -4 is out of range and takes nothing.
		Rigidbody crate = KitScene.Box("Crate", new Vector3(2f, 1.3f, 8.5f), Vector3.one * 0.5f).AddComponent<Rigidbody>();
		crate.useGravity = false;
		DamageProbe far = KitScene.Box("Far", new Vector3(-4f, 1.3f, 9f), Vector3.one).AddComponent<DamageProbe>();
		k.Hold("Fire2");
		k.Hold("Fire1", 1);
		k.Release("Fire1");
		// The shell is found right after the shot, is past z 1 by 0.2 s, and is gone within 2 more
		// seconds.
		GameObject rocket = GameObject.Find("RocketShell(Clone)");
		Host.RunFor(0.2f);
		Assert.True(rocket.transform.position.z > 1f);
		Host.RunFor(2f);
		Assert.False(rocket);
		Assert.Equal(20f, k.Target.GetComponent<DamageProbe>().Taken);
		Assert.Equal(0f, far.Taken);
		Assert.True(crate.velocity.x > 0f);
		Assert.Contains("RocketShell-blast", Host.SoundsPlayed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PickupKeyCountsAKnownKeyOnly()
	{
		// PickupKey takes the count first and the KeyId second. Picking 1 and then 2 of key 2
		// gives it quantity 3 and returns its config, key 1 stays unowned, and the unknown id 7
		// returns a config that is not owned.
		TPSA_PlayerKeysController keys = new GameObject("Keys").AddComponent<TPSA_PlayerKeysController>();
		keys.Keys = new[] { new TPSA_KeyConfig { KeyId = 1 }, new TPSA_KeyConfig { KeyId = 2 } };
		keys.PickupKey(1, 2);
		Assert.Same(keys.Keys[1], keys.PickupKey(2, 2));
		Assert.True(keys.Keys[1].HasKey && !keys.Keys[0].HasKey);
		Assert.Equal(3, keys.Keys[1].Quantity);
		Assert.False(keys.PickupKey(1, 7).HasKey);
	}

	[Fact]
	public void CameraOrbitsAndAimingBendsSpineHandAndLeftArm()
	{
		KitScene k = Kit(1, "Pistol");
		// At rest the camera sits 0.6 right, 1.6 up and 3 behind. The aim target is 9.5 ahead at
		// the same height, and the left hand is on the pistol's grip.
		Near(new Vector3(0.6f, 1.6f, -3f), k.Cam.transform.position);
		Near(new Vector3(0.6f, 1.6f, 9.5f), k.AimTarget.position);
		Near(k.Grip.position, k.LeftHand.position);

		// Mouse Y at -4 for ten frames clamps AimY at 60. Then +2 for twelve frames gives 12,
		// which fits a change of -2 × axis per frame: 60 - 12 × 2 × 2 = 12.
		Host.SetAxis("Mouse Y", -4f);
		Host.Step(10);
		Assert.Equal(60f, k.Cam.AimY);
		Host.SetAxis("Mouse Y", 2f);
		Host.Step(12);
		Host.SetAxis("Mouse Y", 0f);
		Assert.Equal(12f, k.Cam.AimY, 3);
		Quaternion spine = k.Spine.localRotation;
		// Aiming pulls the camera to 1.5 from the look-at pivot, bends the spine and points the
		// right hand at the aim target.
		k.Hold("Fire2");
		Assert.Equal(1.5f, Vector3.Distance(k.Cam.transform.position, k.LookAt.position), 3);
		Assert.NotEqual(spine, k.Spine.localRotation);
		Near((k.AimTarget.position - k.RightHand.position).normalized, k.RightHand.forward);

		// One frame of Mouse X at 22.5 turns the camera's yaw to 90, four times the axis value.
		Host.SetAxis("Mouse X", 22.5f);
		Host.Step();
		Assert.Equal(90f, k.Cam.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void AutoDestroyReplacesOrClearsItsObjectInTime()
	{
		// Both objects last 0.5 s. The smoke is replaced by a copy of its ObjectToDestroy prefab,
		// the shell by nothing, and the shell's child is removed with it.
		TPSA_AutoDestroy smoke = new GameObject("Smoke").AddComponent<TPSA_AutoDestroy>();
		smoke.time = 0.5f;
		smoke.ObjectToDestroy = Host.Prefab("Ash").transform;
		TPSA_AutoDestroy shell = new GameObject("Shell").AddComponent<TPSA_AutoDestroy>();
		shell.time = 0.5f;
		GameObject part = new GameObject("Part");
		part.transform.SetParent(shell.transform);
		Host.RunFor(0.45f);
		Assert.True(smoke && shell);
		Host.RunFor(0.1f);
		Assert.False(smoke || shell || part);
		Assert.NotNull(GameObject.Find("Ash(Clone)"));
	}

	[Fact]
	public void HitParticlesAndSoundsAreChosenBySurfaceTag()
	{
		// Kit is called only so that the hit particle and sound singletons exist.
		Kit();
		TPSA_HitParticle particles = TPSA_HitParticle.Instance;
		// Enemy picks the body particle and Glass picks none. Body picks the hit-body clip and
		// Wood picks none.
		Assert.Same(particles.BodyParticle, particles.SelectHitParticle("Enemy"));
		Assert.Null(particles.SelectHitParticle("Glass"));
		Assert.Equal("hit-body", TPSA_Sounds.Instance.SelectHitAudio("Body").name);
		Assert.Null(TPSA_Sounds.Instance.SelectHitAudio("Wood"));
		Assert.Equal("shot-fx", TPSA_Sounds.Instance.SelectRandomFxAudio().name);

		// Forest returns its only clip, while an empty Metal array and the unknown tag Dirty both
		// return null.
		TPSA_AI_Sounds ai = new GameObject("AISounds").AddComponent<TPSA_AI_Sounds>();
		ai.FootstepsForest = new[] { KitScene.Clip("leaves") };
		ai.FootstepsMetal = new AudioClip[0];
		Assert.Equal("leaves", TPSA_AI_Sounds.Instance.SelectHitAudio("Forest").name);
		Assert.Null(ai.SelectHitAudio("Metal"));
		Assert.Null(ai.SelectHitAudio("Dirty"));
	}
}
