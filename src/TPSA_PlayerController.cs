/*
 * Drives a third-person character: Update reads keyboard and mouse input, turns it into state
 * flags and copies those flags into Animator parameters. FixedUpdate adds gravity forces to the
 * Rigidbody, and LateUpdate turns the body toward the camera. Most actions (cover, step over, pick
 * up, slide, roll, heal, reload) are split in two. A starter sets an Animator bool, and a Wait
 * method polled each Update watches the state tag and normalized time on layer 0 or 2 to clear
 * that bool and finish the action. Busy flags checked by canInteract keep most actions from
 * starting while another runs. Damage arrives through ReceiveDamage and can end in Die, which
 * swaps the character for a posed ragdoll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class TPSA_PlayerController : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// The height and center are saved in Start, then shrunk and restored by the slide and
	/// step-over code.
	/// </summary>
	public CapsuleCollider PCollider;
	public TPSA_AimController AimController;
	public TPSA_IKArmSolver IKArmSolverLeft;
	public TPSA_IKArmSolver IKArmSolverRight;
	public TPSA_WeaponController PWController;
	public TPSA_PlayerCamera PCamera;
	public TPSA_PlayerInventory PInventory;
	public Animator PAnimator;
	public GameObject RagDoll;
	/// <summary>
	/// Layers the ground capsule in checkIsGrounded tests against.
	/// </summary>
	public LayerMask WalkableLayer;
	/// <summary>
	/// Forward speed sent to the Animator as VerticalSpeed. It also picks slide over roll, allows
	/// pushing above 0.4 and sets the turn rate in ProcessCharacterRotation.
	/// </summary>
	public float CurrentSpeed;
	public float CurrentHorizontalSpeed;
	/// <summary>
	/// Mouse X smoothed in ApplySpeed. Beyond ±0.1 it allows turning in place.
	/// </summary>
	public float TurnRate;
	/// <summary>
	/// Only values above zero allow aiming and holding a weapon. The value is copied into the
	/// Animator's Weapon integer when no action blocks it.
	/// </summary>
	public int   WeaponId;
	public bool IsDead = false;
	public bool IsAimed = false;
	public bool IsAimedInCover = false;
	public bool IsCrouched = false;
	public bool CanTurn = false;
	public bool CanPickup = false;
	public bool IsHoldingWeapon = false;
	public bool IsShooting = false;
	public bool IsReloading = false;
	/// <summary>
	/// Read as the ground state by FixedUpdate, FallLand, checkPush, HandleInput and canInteract.
	/// </summary>
	public bool IsGrounded = false;
	public bool IsAttacking = false;
	public bool IsHealing = false;
	public bool UseMelee = false;
	public bool IsInCover = false;
	public bool IsHoldingGrenade = false;
	public bool IsPushing = false;
	/// <summary>
	/// While in cover, acts as if the right mouse button were held.
	/// </summary>
	public bool ForceAimForTesting = false;
	public bool ForceSpeedUp = false;
	public LineRenderer PredictionLine;
	/// <summary>
	/// Update marks the character dead as soon as this reaches zero or below.
	/// </summary>
	public float Health = 100.0f;
	public float MaxHealth = 100.0f;
	/// <summary>
	/// Multiplier for the unit force vectors built in ApplyGravity.
	/// </summary>
	public float GravityForce = 70.0f;
	/// <summary>
	/// When false, Update zeroes the movement parameters and returns, and FixedUpdate and
	/// LateUpdate skip their work.
	/// </summary>
	public bool CanControll = true;
	private Transform PTransform;
	private Rigidbody PRigidBody;
	/// <summary>
	/// Set by WaitStepOver once the Jump-tagged state plays. While set, FixedUpdate holds gravity
	/// back until late in the jump animation.
	/// </summary>
	private bool startedJump;
	private bool isPassingOver;
	private bool isRolling;
	/// <summary>
	/// True from the roll request until the Roll-tagged state is entered. WeaponCheck uses it to
	/// keep the weapon out of the hands.
	/// </summary>
	private bool RollingStarted;
	private bool isPickingObject;
	private bool wasFalling;
	private bool wasHealing;
	private bool wasUncovering;
	private TPSA_PickObject objectToPickup;
	private float lastShootTime;
	private float oldColliderHeight;
	/// <summary>
	/// Absolute world y that ApplyJumpHeight lerps toward, computed by checkOrPassOverObstacle.
	/// </summary>
	private float jumpHeight;
	private bool landed;
	/// <summary>
	/// True when LimitCoverMovement finds that the wall ends on the side being moved toward. It
	/// allows cover aim while standing and leaving cover with W or Space.
	/// </summary>
	private bool reachCoverLimit;
	private bool isSliding;
	private bool isAimingTransitionInCover;
	/// <summary>
	/// Name of the obstacle's TPSA_Jump.Type member. It is used directly as an Animator bool name.
	/// </summary>
	private string jumpType = string.Empty;
	/// <summary>
	/// Wall hit found by Cover. Its normal is reused to face the wall again after cover aim ends.
	/// </summary>
	private RaycastHit coverHit;
	private Vector3 oldColliderVector = Vector3.zero;
	private float currentVerticalInput;
	private float currentHorizontalInput;
	/// <summary>
	/// LateUpdate only turns the body toward the camera while this is true. Cover, pushing, sliding
	/// and stepping over clear it, and their end paths set it back.
	/// </summary>
	private bool processCharRotation = true;
	/// <summary>
	/// World probe points at three heights in front of which wall rays are cast. setPlayerPoints
	/// refreshes them before each use.
	/// </summary>
	private Vector3 pTop = Vector3.zero;
	private Vector3 pMiddle = Vector3.zero;
	private Vector3 pDown = Vector3.zero;
	/// <summary>
	/// Grenade launch velocity, recomputed every Update while a grenade is held and read out
	/// through GetStartingVelocity.
	/// </summary>
	private Vector3 startingVelocity = Vector3.zero;
	/// <summary>
	/// Flight time in seconds that GetTrajectoryVelocity gives the grenade to reach the aim target.
	/// </summary>
	private float lob = 0.75f;
	/// <summary>
	/// Current head look-at weight, eased each IK pass in OnAnimatorIK.
	/// </summary>
	private float lookWeight;

	private bool wasPushing;
	private TPSA_PushObject pushObject;
	private bool wasCrouched;
	/// <summary>
	/// Position saved when cover aim starts. waitAimInCoverEnd snaps back to it.
	/// </summary>
	private Vector3 coverPositionBeforeAim;

	/// <summary>
	/// Tag hashes compared against the tagHash of the current Animator state. The states in the
	/// controller must carry these tags for the Wait methods to see them.
	/// </summary>
	private int NoWeaponHashTag 	= Animator.StringToHash("NoWeapon");
	private int PickObjectHashTag 	= Animator.StringToHash("PickObject");
	private int JumpHashTag 		= Animator.StringToHash("Jump");
	private int FallHashTag 		= Animator.StringToHash("Fall");
	private int LandHashTag 		= Animator.StringToHash("Land");
	private int RollHashTag 		= Animator.StringToHash("Roll");
	private int SlideHashTag 		= Animator.StringToHash("Slide");
	private int HealHashTag 		= Animator.StringToHash("Heal");
	private int StartCoverHashTag	= Animator.StringToHash("StartCover");
	private int CoverHashTag		= Animator.StringToHash("Cover");
	private int HitHashTag			= Animator.StringToHash("Hit");
	private int GrenadeHashTag		= Animator.StringToHash("Grenade");
	private int AttackHashTag		= Animator.StringToHash("Attack");
	private int ReloadHashTag		= Animator.StringToHash("Reload");
	#endregion

	#region MonoBehaviour functions
	// Use this for initialization
	void Start ()
	{
		// Keeps the standing collider shape, so slide and step over can restore it after shrinking
		// it.
		if (PCollider != null) {
			oldColliderVector = PCollider.center;
			oldColliderHeight = PCollider.height;
		}

		// The Rigidbody is looked up on this object. ApplyGravity and checkPush need it.
		if (PRigidBody == null) {
			PRigidBody = GetComponent<Rigidbody>();
		}

		PTransform = transform;
		// PredictionLine must be assigned in the inspector, since it is used here without a null
		// check.
		PredictionLine.SetWidth(0.2f, 0.2f);
		startingVelocity = PTransform.position;
	}

	void Awake ()
	{
		// The player object survives scene loads.
		DontDestroyOnLoad (gameObject);

		if ( AimController == null ) {
			AimController = gameObject.GetComponent<TPSA_AimController>();
		}
		
		if ( PAnimator == null ) {
			PAnimator = gameObject.GetComponent<Animator>();
		}

		PTransform = transform;
		
		// Same probe math as setPlayerPoints. With a y scale of 1, top is (0,2,0), middle (0,1,0)
		// and down (0,0.5,0), so pTop sits 3 units above the feet, pMiddle 2 and pDown 0.5.
		float scale			= PTransform.lossyScale.y;
		float halfScale		= scale / 2;
		Vector3 top			= new Vector3(0, scale + 1, 0);
		Vector3 down		= new Vector3(0, 0.5f, 0);
		Vector3 middle		= new Vector3(0, halfScale + 0.5f, 0);
		
		// Character points to check walls
		pTop 	= PTransform.position + Vector3.up + top;
		pMiddle = PTransform.position + Vector3.up + middle;
		pDown 	= PTransform.position + Vector3.up - down;
	}

	// Update is called once per frame
	void Update ()
	{
		// Dying here only sets the flag. The ragdoll swap happens in Die, reached through
		// ReceiveDamage.
		if (Health <= 0) {
			IsDead = true;
		}

		if (IsDead) {
			PCamera.CanControll = false;
			return;
		}

		// With control off, the locomotion parameters are zeroed so the Animator falls back to
		// idle instead of keeping the last speeds.
		if (!CanControll) {
			PAnimator.SetFloat("VerticalSpeed", 0.0f);
			PAnimator.SetFloat("HorizontalSpeed", 0.0f);
			PAnimator.SetFloat("TurnRate", 0.0f);
			PAnimator.SetBool("Turn", false);
			return;
		}
		// ApplySpeed and WeaponCheck run before HandleInput, then the Wait methods advance any
		// action that input or an earlier frame started.
		ApplySpeed();

		WeaponCheck();
		HandleInput();
		WaitStartCover();
		WaitPickObject();
		WaitStepOver();
		WaitUncover();
		waitSlide();
		waitRoll();
		WaitHeal();
		WaitHit();
		
		// Sync character animation with weapon aim state
		if ( PAnimator.GetBool("Aim") != IsAimed ) {
			PAnimator.SetBool("Aim", IsAimed);
		}
		
		// Sync character animation with cover weapon aim state 
		if ( PAnimator.GetBool("CoverAim") != IsAimedInCover ) {
			PAnimator.SetBool("CoverAim", IsAimedInCover);
		}
		
		// Sync throw grenade state
		if ( PAnimator.GetBool("Grenade") != IsHoldingGrenade ) {
			PAnimator.SetBool("Grenade", IsHoldingGrenade);
		}

		// sync pushobject state
		if ( PAnimator.GetBool("Push") != IsPushing ) {
			PAnimator.SetBool("Push", IsPushing);
		}

		// grenade throw trajectory
		if (IsHoldingGrenade) {
			if (!PredictionLine.enabled) {
				PredictionLine.enabled = true;
			}
			// The grenade flies from the camera's LookAt point to AimTarget under -9.8 gravity,
			// the same value UpdatePredictionLine uses, so the drawn arc matches the launch.
			startingVelocity 	= GetTrajectoryVelocity(PCamera.LookAt.position, PCamera.AimTarget.position, lob, new Vector3(0.0f, -9.8f, 0.0f));
			lob = Mathf.Clamp(lob, 0.1f, 1.5f);
			UpdatePredictionLine();
		} else if (PredictionLine.enabled) {
			PredictionLine.enabled = false;
		}
		
		// Sync character animation with can turn 
		if ( PAnimator.GetBool("Turn") != CanTurn) {
			PAnimator.SetBool("Turn", CanTurn);
		}
		
		// Aiming, normal or in cover, switches on the aim controller and the camera aim mode.
		if ( IsAimed || IsAimedInCover ) {
			AimController.Active = true;
		} else {
			AimController.Active = false;
		}
		
		// The left arm IK follows IsHoldingWeapon as set by WeaponCheck.
		if ( IKArmSolverLeft != null ) {
			IKArmSolverLeft.IsActive = IsHoldingWeapon;
		}
		
		if (PCamera != null) {
			if ( IsAimed || IsAimedInCover )  {
				PCamera.IsAimed = true;
			} else {
				PCamera.IsAimed = false;
			}
			
			PCamera.IsCrouched = IsCrouched;
		}
		
		// limit cover movement
		LimitCoverMovement();
		// pushble objects
		checkPush();

	}

	void LateUpdate ()
	{
		// Rotation runs in LateUpdate, after the Animator has written the pose, so the body faces
		// the camera for the frame.
		if (!IsDead && CanControll && PCamera != null && processCharRotation) {
			ProcessCharacterRotation();
		}
	}

	bool checkIsGrounded ()
	{
		// The capsule runs from the collider center to 0.98 below its bottom with radius 0.22, so
		// ground slightly under the feet still counts.
		return Physics.CheckCapsule(PCollider.bounds.center, new Vector3(PCollider.bounds.center.x, PCollider.bounds.min.y - 0.98f, PCollider.bounds.center.z), 0.22f, WalkableLayer);
	}

	void setPlayerPoints()
	{
		float scale			= PTransform.lossyScale.y;
		float halfScale		= scale / 2;
		Vector3 top			= new Vector3(0, scale + 1, 0);
		Vector3 down		= new Vector3(0, 0.5f, 0);
		Vector3 middle		= new Vector3(0, halfScale + 0.5f, 0);
		
		// Character points to check walls
		pTop 	= PTransform.position + Vector3.up + top;
		pMiddle = PTransform.position + Vector3.up + middle;
		pDown 	= PTransform.position + Vector3.up - down;
	}

	/// <summary>
	/// Physics-step half of movement: jump, fall and landing forces and the extra downhill pull
	/// while moving.
	/// </summary>
	void FixedUpdate ()
	{
		if (IsDead) return;

		if ( !CanControll ) return;

		// Falling and Landing
		if ( startedJump ) {
			// check if jump animation started and apply gravity after jump animation height
			if ( currentStateInfoTag(0) == JumpHashTag ) {

				// Gravity starts only after 65% of the jump animation, so the animated rise is not
				// pulled down. Leaving the Jump state clears startedJump.
				float normalizedTime = currentAnimationTime(0);
				if ( normalizedTime > 0.65f ) {
					ApplyGravity();
				}
			} else {
				startedJump = false;
			}
		} else if ( !IsGrounded ) {
			// Airborne without a jump: pull down and drive the Fall and Land bools. On the ground
			// FallLand still runs to finish a landing.
			ApplyGravity ();
			FallLand ();
		} else {
			FallLand ();
		}

		// Gravity
		if ( !startedJump && CurrentSpeed > 0.0f && currentStateInfoTag(0) != SlideHashTag ) { 
			// Runs in addition to the branch above, so a character that falls while moving forward
			// gets ApplyGravity twice per step.
			ApplyGravity();
		}
	}

	/// <summary>
	/// In cover or while pushing, the head look weight eases to 0 unless aiming. Otherwise it eases
	/// toward 0.51 on AimTarget. The factor Time.deltaTime*2 at 60 fps moves about 3% of the gap
	/// per pass.
	/// </summary>
	void OnAnimatorIK(int layerIndex) 
	{	
		if ( IsPushing || IsInCover ) {
			if ( !IsAimed && !IsAimedInCover ) {
				lookWeight = Mathf.Lerp(lookWeight, 0f, Time.deltaTime * 2);
				PAnimator.SetLookAtWeight(lookWeight);
			} else {
				lookWeight = Mathf.Lerp(lookWeight, 0.51f, Time.deltaTime * 2);
				PAnimator.SetLookAtWeight(lookWeight);
				PAnimator.SetLookAtPosition(PCamera.AimTarget.position);
			}
		} else {
			lookWeight = Mathf.Lerp(lookWeight, 0.51f, Time.deltaTime * 2);
			PAnimator.SetLookAtWeight(lookWeight);
			PAnimator.SetLookAtPosition(PCamera.AimTarget.position);
		}

		// While pushing, both hands are pinned to the push object's hand markers at full weight.
		// Only the right hand also takes the marker's rotation.
		if (IsPushing && pushObject != null) {
			PAnimator.SetIKPosition(AvatarIKGoal.LeftHand, pushObject.LeftHandPosition.position);
			PAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);
			PAnimator.SetIKPosition(AvatarIKGoal.RightHand, pushObject.RightHandPosition.position);
			PAnimator.SetIKRotation(AvatarIKGoal.RightHand, pushObject.RightHandPosition.rotation);
			PAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
			PAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1.0f);
		}
	}
	#endregion

	#region Custom functions

	/// <summary>
	/// Slerps the body toward a rotation made of the camera's y and w components and the body's own
	/// x and z components.
	/// </summary>
	void ProcessCharacterRotation ()
	{
		if (PTransform == null) {
			return;
		}

		Quaternion newRotation = Quaternion.identity;

		// Aiming turns fast: a rate of 28 times deltaTime. Otherwise the body turns only while
		// there is movement input.
		if ( IsAimed ) {
			newRotation			= new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y 
												, PTransform.rotation.z, PCamera.MCamera.rotation.w );
		
			PTransform.rotation  = Quaternion.Slerp(PTransform.rotation, newRotation, 
													Time.deltaTime * 28);
		} else {
			if ( currentHorizontalInput != 0 || currentVerticalInput != 0 ) {
				float newSpeed;
			
				// The rate is 4.5 plus the absolute speed, using forward speed first and strafe
				// speed if that is zero. Above 0.7 forward it gains 7 more; for example,
				// CurrentSpeed 1 gives 4.5+1+7 = 12.5 times deltaTime.
				if ( CurrentSpeed < 0 ) {
					newSpeed = -CurrentSpeed;
				} else if ( CurrentSpeed > 0 )  {
					newSpeed = CurrentSpeed;
				} else {
					if ( CurrentHorizontalSpeed < 0 ) {
						newSpeed = -CurrentHorizontalSpeed;
					} else if ( CurrentHorizontalSpeed > 0 ) {
						newSpeed = CurrentHorizontalSpeed;
					} else {
						newSpeed = 0;
					}
				}
				
				if ( CurrentSpeed > 0.7) {
					newSpeed += 7;
				}
			
				newRotation			= new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y 
															, PTransform.rotation.z, PCamera.MCamera.rotation.w );
			
				PTransform.rotation = Quaternion.Slerp(PTransform.rotation, newRotation, 
																Time.deltaTime * (4.5f + newSpeed));
			}
		}
	}

	void ApplySpeed()
	{
		bool forcedSpeed 	= false;
		float newSpeed 	= 1.0f;
		float newStep	= -1.0f;

		if (Input.GetMouseButton(2))
		{
			forcedSpeed = false; 
			newSpeed = 0.5f;
			newStep = -0.5f;
		} else if ( IsAimed ) {
			if (Input.GetKey(KeyCode.LeftShift)) {
				newSpeed 	= 1.0f;
				newStep 	= -1.0f;
			} else {
				newStep 	= -0.5f;
				newSpeed 	= 0.5f;
			}
		} else if ( Input.GetKey(KeyCode.LeftShift)) 
		{
			forcedSpeed 	= true;
			newSpeed 	= 1.5f;
			newStep 	= -1.0f;
		}

		// The current speeds go to the Animator every frame. TurnRate moves 10% of the way toward
		// the raw Mouse X axis per frame.
		PAnimator.SetFloat("VerticalSpeed", CurrentSpeed);
		PAnimator.SetFloat("HorizontalSpeed", CurrentHorizontalSpeed);
		TurnRate = Mathf.Lerp(TurnRate, Input.GetAxis("Mouse X"), 0.1f);
		PAnimator.SetFloat("TurnRate", TurnRate);

		
		if ( PAnimator.GetBool("Crouch") != IsCrouched ) {
			PAnimator.SetBool("Crouch", IsCrouched);
		}
	}

	void ApplyGravity ()
	{
		// In the Fall-tagged state, the force carries the current x velocity and a forward push of
		// CurrentSpeed*3. It is applied in both world and local space; with CurrentSpeed 1 and
		// GravityForce 70, the z part is 210 in each.
		if (currentStateInfoTag(0) == FallHashTag) {
			Vector3 gravity = new Vector3(PRigidBody.velocity.x, -1.0f, CurrentSpeed * 3.0f);
			PRigidBody.AddForce(gravity * GravityForce);
			PRigidBody.AddRelativeForce(gravity * GravityForce);
		} else {
			// Outside Fall, a plain (0,-70,0) at the default force is applied in world space.
			// While moving forward it is applied again in local space.
			Vector3 gravity = new Vector3(0, -1.0f, 0);
			PRigidBody.AddForce(gravity * GravityForce);

			if ( CurrentSpeed > 0.0f ) {
				PRigidBody.AddRelativeForce(gravity * GravityForce);
			}
		}
	}

	void FallLand ()
	{
		bool newState = false;

		// Airborne outside roll and slide counts as falling. wasFalling latches, so the landing
		// can still be detected once grounded.
		if ( !IsGrounded && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(0) != SlideHashTag ) {
			landed = false;
			newState = true;
		}

		if ( newState == true && !wasFalling ) {
			wasFalling = true;
		}

		if ( PAnimator.GetBool("Fall") != newState) {
			PAnimator.SetBool("Fall", newState);
		}

		// Land is raised once per fall. When the Land-tagged state is reached, the bool and
		// wasFalling are cleared, which unblocks canInteract.
		if ( wasFalling && IsGrounded ) {
			if ( !landed && !PAnimator.GetBool("Land") ) {
				landed = true;
				PAnimator.SetBool("Land", true);
			}

			if ( currentStateInfoTag(0) == LandHashTag ) {
				PAnimator.SetBool("Land", false);
				wasFalling = false;
			}
		}
	}

	void HandleInput() 
	{
		if (IsDead) return;

		// Check aim controll
		if ( Input.GetButton("Fire2") && WeaponId > 0 && !wasFalling && IsGrounded && !isPassingOver && !isSliding 
			 && currentStateInfoTag(0) != RollHashTag
			 && !isRolling 
			 && !IsReloading
			 && !isSliding
			 && currentStateInfoTag(2) != HealHashTag) {

			// Fire2 aims only with a weapon on the ground, outside falls, slides, rolls, reloads
			// and layer-2 healing. In the Cover-tagged state without cover aim, or during the
			// cover-aim transition, normal aim is suppressed.
			if ( (currentStateInfoTag(0) == CoverHashTag && !IsAimedInCover) || isAimingTransitionInCover ) {
				IsAimed = false;
			} else {
				// A BulletType of None means a melee weapon that cannot aim. A grenade weapon sets
				// IsHoldingGrenade instead of IsAimed.
				if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.BulletType != TPSA_BulletType.Type.None ) {
					// toggle scope view
					if (Input.GetMouseButtonDown(2)) {
						// The scope toggles only on the frame the middle button goes down, and
						// only for weapons with UseScope.
						if (PWController.CurrentSelectedWeapon != null) {
							if (PWController.CurrentSelectedWeapon.UseScope) {
								PWController.ActivateScope = !PWController.ActivateScope;
							}
						}
					}
					
					if ( PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade ) {
						IsAimed = false;
						IsHoldingGrenade = true;
					} else {
						IsHoldingGrenade = false;
						IsAimed = true;
					}
				} else {
					IsHoldingGrenade = false;
					IsAimed = false;
				}
			}
		} else {
			IsAimed = false;
			IsHoldingGrenade = false;
		}
		 
		// Check crouch
		if (canInteract()) {
			// C toggles crouch only when canInteract allows.
			if (Input.GetKeyDown(KeyCode.C)) {
				IsCrouched = !IsCrouched;
			}
		}
		
		// Check using melee
		if ( WeaponId > 0 && PWController.CurrentSelectedWeapon != null ) {
			// Melee and grenade weapons both use the melee path, so Fire1 without aiming attacks
			// or throws.
			if (PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade ) {
				UseMelee = true;
			} else {
				UseMelee = false;
			}
		} else {
			UseMelee = false;
		}
		
		// Check shooting
		if (IsAimed && !PWController.ReachMinimumDistance && Input.GetButton("Fire1") && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(2) != HealHashTag) {
			// lastShootTime holds the next allowed shot time. At Time.time 5 with ShootTimeout
			// 0.1, the next shot can fire after 5.1.
			if ( PWController.CurrentSelectedWeapon.BulletsLeft > 0) {
				if ( lastShootTime < Time.time ) {
					lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;
					PWController.WhileShooting();
					IsShooting		= true;
				}
			} else {
				IsShooting = false;
				
				if ( PWController.CurrentSelectedWeapon.BulletBoxCount > 0 && !IsReloading ) {
					ReloadWeapon();
				} else {
					PWController.WhileShooting();
				}
			}
		} else {
			IsShooting = false;
			
			// check melee shoot
			if ( !IsAimed && PWController.CurrentSelectedWeapon != null && UseMelee && Input.GetButton("Fire1") ) {
				// A grenade throw starts once per timeout, only while holding it and not already
				// in the Grenade state. The coroutine delays the actual throw by 0.09 s.
				if ( PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade ) {
					if ( lastShootTime < Time.time && IsHoldingGrenade ) {
						if ( currentStateInfoTag(0) != GrenadeHashTag ) {
							lastShootTime = Time.time + PWController.CurrentSelectedWeapon.ShootTimeout;
							IsAttacking = true;
							StartCoroutine(waitThrowGrenade());
						}
					} else {
						IsAttacking	= false;
					}
				} else {
					IsAttacking		= true;
				}
			} else {
				IsAttacking		= false;
			}
		}
		
		// Sync character animation with UseMelee
		if ( PAnimator.GetBool("UseMelee") != UseMelee ) {
			PAnimator.SetBool("UseMelee", UseMelee);
		}
		
		// Sync character animation with shoot
		if ( IsHoldingGrenade ) {
			// The Shoot bool follows IsAttacking while a grenade is held, and IsShooting
			// otherwise.
			if ( PAnimator.GetBool("Shoot") != IsAttacking ) {
				PAnimator.SetBool("Shoot", IsAttacking);
			}
		} else {
			if ( PAnimator.GetBool("Shoot") != IsShooting ) {
				PAnimator.SetBool("Shoot", IsShooting);
			}
		}
		
		// Sync character animation with melee attack
		if ( PAnimator.GetBool("Attack") != IsAttacking ) {
			PAnimator.SetBool("Attack", IsAttacking);
		}
		
		// Sync charater animation with heal state
		if ( PAnimator.GetBool("Heal") != IsHealing ) {
			PAnimator.SetBool("Heal", IsHealing);
		}
				
		// Check weapon selection
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			PWController.SelectPrevWeapon();
		}
		
		if (Input.GetKeyDown (KeyCode.Alpha2)) {
			PWController.SelectNextWeapon();
		}
		
		// Check use object
		if (CanPickup && Input.GetKeyDown(KeyCode.E)) {
			// E picks up when an object has been offered through SetPickObject.
			if (canInteract()) {
				PickObject();
			}
		}
		
		// Check use step over
		if ( Input.GetKeyDown(KeyCode.E) ) {
			// E also tries a step over in the same frame; stepOver does nothing without a jump
			// object in front.
			if (canInteract()) {
				stepOver ();
			}
		}
		
		// Check cover
		if (Input.GetKeyDown (KeyCode.X)) {
			// X enters cover when a wall is directly ahead.
			if (canInteract()) {
				Cover ();
			}
		}
		
		// Check reload
		if (Input.GetKeyDown(KeyCode.R)) {
			if (canInteract()) {
				ReloadWeapon();
			}
		}
		
		// In cover, aiming needs a weapon with bullets and either crouching or standing at a wall
		// edge. Starting it saves the crouch state and position and blocks normal aim for 0.28 s.
		if ( IsInCover ) {
			if (Input.GetMouseButton(1) || ForceAimForTesting) {
				if ( PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.BulletType != TPSA_BulletType.Type.None ) {
					bool useCoverAim = true;

					if ( !IsCrouched && !reachCoverLimit )	{
						useCoverAim = false;
					}

					if ( useCoverAim ) {
						if ( !IsAimedInCover ) {
							wasCrouched = IsCrouched;
							coverPositionBeforeAim = PTransform.position;
							isAimingTransitionInCover = true;
							StartCoroutine(waitAimInCoverStart());
						}

						IsAimedInCover = true;
						IsCrouched = false;
					}
				} else {
					// Ending cover aim restores the crouch state and, after 0.28 s, snaps back to
					// the saved spot facing the wall. Rotation stays off while in cover.
					if ( IsAimedInCover ) {
						IsCrouched = wasCrouched;
						StartCoroutine(waitAimInCoverEnd());
					}

					IsAimedInCover = false;
					processCharRotation = false;
				}
			} else {
				if ( IsAimedInCover ) {
					IsCrouched = wasCrouched;
					StartCoroutine(waitAimInCoverEnd());
				}

				IsAimedInCover = false;
				processCharRotation = false;
			}
			
			// S always leaves cover. At a wall edge, W leaves it too, and Space leaves with an
			// evade to the side of the horizontal input.
			if (Input.GetKeyDown (KeyCode.S)) {
				Uncover(false);
			}

			if ( reachCoverLimit ) {
				if ( CurrentHorizontalSpeed != 0 ) {
					if (Input.GetKeyDown (KeyCode.W)) {
						Uncover(false);
					} else if ( Input.GetKeyDown (KeyCode.Space) )  {
						Uncover(true);
					}
				} else {
					if ( Input.GetKeyDown (KeyCode.W) ) {
						Uncover(false);
					}	

					if ( Input.GetKeyDown (KeyCode.Space) )  {
						Uncover(true);
					}
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.G)) {
			if ( canInteract() ) {
				Heal ();
			}
		}
		
		// Space slides when running straight forward at a speed of 1.3 or more, and rolls
		// otherwise.
		if (Input.GetKeyDown (KeyCode.Space)) {
			if ( canInteract() ) {
				if ( CurrentSpeed >= 1.3f && CurrentHorizontalSpeed == 0 ) {
					slide ();
				} else {
					roll ();
				}
			} 
		}
		
		// Turning in place is allowed only when not aiming, not attacking and fully still, with
		// the smoothed mouse turn beyond ±0.1.
		if (!IsAimed) {
			if (TurnRate > 0.1f || TurnRate < -0.1f) {
				if (!IsAttacking && CurrentSpeed == 0 && CurrentHorizontalSpeed == 0) {
					CanTurn = true;
				} else {
					CanTurn = false;
				}
			} else {
				CanTurn = false;
			}
		} else {
			CanTurn = false;
		}
	}

	/// <summary>
	/// When the cover-aim transition ends, normal aim and camera-facing rotation are free again.
	/// </summary>
	IEnumerator waitAimInCoverStart(float time = 0.28f)
	{	
		yield return new WaitForSeconds(time);
		isAimingTransitionInCover = false;
		processCharRotation = true;
	}

	/// <summary>
	/// Restores the position held before cover aim and faces the wall through the stored hit
	/// normal.
	/// </summary>
	IEnumerator waitAimInCoverEnd(float time = 0.28f)
	{	
		yield return new WaitForSeconds(time);
		PTransform.position = coverPositionBeforeAim;

		PTransform.forward = -coverHit.normal;
	}

	void Cover ()
	{
		if (IsInCover) {
			return;
		}

		setPlayerPoints ();

		// A wall within 0.5 of the low probe starts cover. If the middle probe sees nothing, the
		// cover is low and the character crouches.
		if ( Physics.Raycast (pDown, PTransform.forward, out coverHit, 0.5f) ) {
			if ( !Physics.Raycast (pMiddle, PTransform.forward, 0.5f) ) 
			{
				IsCrouched = true;
			}

			PTransform.forward = -coverHit.normal;
			processCharRotation = false;
			IsInCover = true;
			reachCoverLimit = false;
			PAnimator.SetBool("Crouch", IsCrouched);
			PAnimator.SetBool("StartCover", true);
			PAnimator.SetBool("InCover", true);
			PAnimator.SetInteger("EvadeSide", 0);
		}
	}



	/// <summary>
	/// Evading needs horizontal input beyond ±0.1. Its sign gives EvadeSide, and 0 means a plain
	/// exit. wasUncovering stays set until WaitUncover sees the exit play.
	/// </summary>
	void Uncover(bool Evade) {
		Debug.Log("in uncover");
		if (!IsInCover) return;

		wasUncovering = true;
		IsInCover = false;

		int evadeSide = 0;
		if (Evade) {
			if (currentHorizontalInput > 0.1f) {
				evadeSide = 1;
			} else if (currentHorizontalInput < -0.1f) {
				evadeSide = -1;
			}
		}

		PAnimator.SetInteger("EvadeSide", evadeSide);
		PAnimator.SetBool("InCover", false);
	}

	void WaitStartCover ()
	{
		if (!IsInCover || IsDead)
			return;

		// Once the StartCover-tagged state plays, the trigger bool is cleared so it fires once,
		// and forward speed is damped to 0.
		if ( StartCoverHashTag == currentStateInfoTag(0) ) {
			PAnimator.SetFloat("VerticalSpeed", 0f, 5f, Time.deltaTime);
			if ( PAnimator.GetBool("StartCover") == true ) {
				PAnimator.SetBool("StartCover", false);
			}

		}
	}

	void WaitUncover ()
	{
		if (IsInCover || !wasUncovering || IsDead)
			return;

		// Camera-facing rotation comes back after 15% of the Cover-tagged exit state.
		if ( CoverHashTag == currentStateInfoTag(0) ) {
			float normalizedTime = currentAnimationTime(0);
			if ( normalizedTime > 0.15f ) {
				wasUncovering = false;
				processCharRotation = true;
			}
		}
	}

	void LimitCoverMovement()
	{
		if (!IsInCover || wasUncovering) {
			return;
		}

		// Rays 0.9 to each side and 0.8 up look 1 unit forward. A miss means the wall ends on that
		// side, which sets CoverSide to ±1. Moving away from that edge cancels the limit.
		Vector3 startRay = PTransform.position + PTransform.right * 0.9f;
		startRay.y += 0.8f;
		Vector3 startRay2 = PTransform.position + -PTransform.right * 0.9f;
		startRay2.y += 0.8f;

		bool reachedLimit = false;
		RaycastHit hit;
		if (!Physics.Raycast(startRay, PTransform.forward, out hit, 1.0f)) {
			reachedLimit = true;
			PAnimator.SetFloat("HorizontalSpeed", 0f, 1f, Time.deltaTime);
			PAnimator.SetInteger("CoverSide", 1);

			if (CurrentHorizontalSpeed < -0.05f) {
				reachedLimit = false;
			}
		} 

		// The left check runs second, so when both sides are open CoverSide ends at -1 and its
		// speed test decides the limit.
		if (!Physics.Raycast(startRay2, PTransform.forward, out hit, 1.0f)) {
			reachedLimit = true;
			PAnimator.SetFloat("HorizontalSpeed", 0f, 1f, Time.deltaTime);
			PAnimator.SetInteger("CoverSide", -1);

			if (CurrentHorizontalSpeed > 0.05f) {
				reachedLimit = false;
			}
		} 

		setPlayerPoints ();
		// fix for cover close
		if ( Physics.Raycast (pMiddle, PTransform.forward, out hit, 1.7f) ) 
		{
			Debug.DrawRay(pMiddle, PTransform.forward, Color.yellow);
			// When the wall hit by the middle probe is more than 2.878 from the feet position, the
			// character slides forward at 1.2 units per second to close the gap.
			float hitDistance = Vector3.Distance(PTransform.position, hit.point);

			if ( hitDistance > 2.878f ) {
				PTransform.Translate(new Vector3(0, 0, 1.2f) * Time.deltaTime);
			}
		}

		//check if safe or there is a wall
		if (!reachedLimit) {
			// No open edge puts CoverSide back to 0, and the result is stored for HandleInput.
			PAnimator.SetInteger("CoverSide", 0);
		}

		reachCoverLimit = reachedLimit;
	}

	public void ReloadWeapon()
	{
		// A reload needs a firearm other than a rocket launcher that is not full. It also needs a
		// bullet box for that weapon id with a positive quantity.
		if (IsReloading) {
			return;
		}

		if ( PWController.CurrentSelectedWeapon == null || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.Grenade || PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.RocketLauncher ) {
			return;
		}
		
		if ( PWController.CurrentSelectedWeapon.BulletsLeft >= PWController.CurrentSelectedWeapon.MaxBullets ) {
			return;
		}
		// get bullet box for selected weapon
		TPSA_InventoryItem bulletBox = PInventory.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, PWController.CurrentSelectedWeapon.WeaponId);

		if ( bulletBox != null && bulletBox.Qtd > 0 ) {
			IsReloading = true;
			PAnimator.SetBool("Reload", true);
			
			if ( PWController.CurrentSelectedWeapon.ReloadSound != null ) {
				TPSA_Utils.PlaySoundAtPosition(PWController.CurrentSelectedWeapon.ReloadSound, PWController.CurrentSelectedWeapon.MuzzleFlashPosition.gameObject.transform.position, 0.6f, PWController.CurrentSelectedWeapon.MuzzleFlashPosition, 1.0f);
			}
			
			StartCoroutine(waitReload ());
		}
	}
	
	IEnumerator waitReload()
	{
		// Polls every 0.1 s. The Reload bool is cleared once the layer-2 Reload state is entered,
		// and the wait ends past 15% of that state while it transitions out. Only then are the
		// bullets refilled and the flag cleared.
		bool waitReload = true;

		while (waitReload) {
			if ( currentStateInfoTag(2) == ReloadHashTag ) {
				if ( PAnimator.GetBool("Reload") ) {
					PAnimator.SetBool("Reload", false);
				}

				if ( PAnimator.GetCurrentAnimatorStateInfo(2).normalizedTime > 0.15f && PAnimator.IsInTransition(2) ) {
					waitReload = false;
				}
			}
			if ( waitReload ) {
				yield return new WaitForSeconds(0.1f);
			}
		}

		PWController.WhileReloading();
		IsReloading = false;
	}

	IEnumerator waitThrowGrenade() {
		yield return new WaitForSeconds(0.09f);
		ThrowGrenade();
	}

	private void ThrowGrenade() {
		PWController.WhileShooting ();
	}

	public Vector3 GetStartingVelocity() {
		return startingVelocity;
	}

	/// <summary>
	/// Samples up to 180 physics steps of the arc and raycasts each segment. The first hit ends the
	/// line there and trims the vertex count; at a 0.02 fixed step, 180 samples cover 3.6 s.
	/// </summary>
	void UpdatePredictionLine() {
		PredictionLine.SetVertexCount(  180 );
		Vector3 start = PCamera.LookAt.position;
		for ( int i = 0; i < 180; i++ ) {
			Vector3 point = GetTrajectoryPoint(PCamera.LookAt.position, startingVelocity, i, 1.0f, new Vector3(0.0f, -9.8f, 0.0f));
			Vector3 ray = point - start;
			ray.Normalize();
			float dist = Vector3.Distance(point, start);
			RaycastHit raycastHit = new RaycastHit();
			if (Physics.Raycast(start, ray, out raycastHit, dist)) {
				PredictionLine.SetPosition(i, raycastHit.point);
				PredictionLine.SetVertexCount(  i + 1 );
				break;
			} else {				
				start = point;
				PredictionLine.SetPosition(i, point);
			}
		}
	}

	Vector3 GetTargetPosition() {
		Vector3 target = new Vector3(PCamera.AimTarget.position.x, PCamera.AimTarget.position.y + 1.8f,  PCamera.AimTarget.position.z + 2.8f);

		return target;
	}

	/// <summary>
	/// Position after timestep physics steps: start + n·v·dt + (n²+n)/2·g·dt². With dt 0.02 and n
	/// 50 (1 s), the gravity term is 1275·0.0004·g, about 5 units down.
	/// </summary>
	Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, float lob, Vector3 gravity)
	{
		float physicsFrameTime = Time.fixedDeltaTime;
		Vector3 stepVelocity = initialVelocity * physicsFrameTime;
		Vector3 stepGravity = gravity * physicsFrameTime * physicsFrameTime;
		return startingPosition + timestep * stepVelocity + ((timestep * timestep + timestep) * stepGravity) / 2.0f;
	}

	/// <summary>
	/// Inverts GetTrajectoryPoint for n = lob·ceil(1/dt) steps: v = (target − start −
	/// (n²+n)/2·g·dt²)/(n·dt). With dt 0.02 and lob 0.75, n is 37.5.
	/// </summary>
	public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
	{
		float physicsFrameTime = Time.fixedDeltaTime;
		float physicsFramesPerSecond = Mathf.Ceil(1.0f / physicsFrameTime);
		float timestep = lob * physicsFramesPerSecond;
		Vector3 stepGravity = physicsFrameTime * physicsFrameTime * gravity;
		Vector3 velocity = (startingPosition + ((timestep * timestep + timestep) * stepGravity) / 2 - targetPosition) * (-1) / timestep;
		velocity /= physicsFrameTime;
		return velocity;
	}

	void checkPush()
	{
		// Pushing needs ground and no vault, cover, aim or attack. A surface is accepted within 1
		// unit of the middle probe while moving forward faster than 0.4.
		if (isPassingOver || IsInCover || !IsGrounded || IsAimed || IsAimedInCover || IsAttacking) {
			return;
		}

		RaycastHit hit;
		TPSA_PushObject obj = null;
		setPlayerPoints ();

		if (Physics.Raycast(pMiddle, PTransform.forward, out hit, 1.8f) && CurrentSpeed > 0.4f) {
			if ( hit.collider == null ) {
				return;
			}

			if ( hit.distance > 1f) {
				return;
			}

			if ( CurrentSpeed > 0.4f ) {
				GameObject hitObject = hit.collider.gameObject;
				if (hitObject == null) {
					return;
				}

				obj = hit.collider.gameObject.GetComponent<TPSA_PushObject>();
				
				if (obj != null) {
					// The object takes the player's velocity only while that velocity stays at 0.9
					// or below. The player turns to face the pushed surface.
					if ( PRigidBody.velocity.magnitude <= 0.9f ) {
						obj.ParentRigidbody.velocity = PRigidBody.velocity;
					}
					PTransform.forward = -hit.normal;
					processCharRotation = false;
					IsPushing = true;
					wasPushing = true;
				} else {
					IsPushing = false;
				}
			} else {
				IsPushing = false;
			}
		} else {
			IsPushing = false;
		}

		// After a push ends, camera-facing rotation comes back.
		if (wasPushing && !IsPushing) {
			if ( !processCharRotation ) {
				processCharRotation = true;
			}
		}

		// The first object pushed is kept for the hand IK until pushing stops.
		if ( IsPushing && obj != null ) {
			if (pushObject == null) {
				pushObject = obj;
			}
		} else {
			if (pushObject != null) {
				pushObject = null;
			}
		}
	}

	/// <summary>
	/// Slide cannot start during a slide, a roll or cover; waitSlide does the rest.
	/// </summary>
	void slide() {
		if ( isSliding || isRolling || IsInCover ) {
			return;
		}

		isSliding = true;
		PAnimator.SetBool("Slide", isSliding);
	}

	void waitSlide() {
		float normalizedTime;

		// After 10% of the Slide state the trigger clears. Until 75%, the collider shrinks to
		// height 0.15 at center y 0 and LookAt drops 2.5. After 75% all of it is restored; the
		// height comparison makes each change happen once.
		if ( currentStateInfoTag(0) == SlideHashTag ) {
			normalizedTime = currentAnimationTime(0);

			if ( normalizedTime > 0.1f ) {
				PAnimator.SetBool("Slide", false);

				if ( normalizedTime > 0.75f ) {
					isSliding = false;

					if ( PCollider.height != oldColliderHeight ) {
						PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y + 2.5f, PCamera.LookAt.position.z);
						PCollider.height = oldColliderHeight;
						PCollider.center = oldColliderVector;
						processCharRotation = true;
					}
				} else {
					if ( PCollider.height == oldColliderHeight ) {
						processCharRotation = false;
						PCollider.height = 0.15f;
						PCollider.center = new Vector3(PCollider.center.x, 0.0f, PCollider.center.z);
						PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y - 2.5f, PCamera.LookAt.position.z);
					}
				}
			}
		} 
	}

	void roll() {
		if (isRolling || IsInCover) {
			return;
		}

		// Backward input cancels the roll. A side roll drops aim and weapon holding, and RollSide
		// is ±1 for a pure side roll, ±2 with forward input, and 0 for straight.
		float horizontalInput = Input.GetAxis("Horizontal");
		float verticalInput = Input.GetAxis("Vertical");
		if ( verticalInput < 0 ) {
			return;
		}
		int rollSide = 0;
		isRolling = true;
		RollingStarted = isRolling;

		if (horizontalInput != 0) {
			IsAimed = false;
			IsHoldingWeapon = false;
			if (horizontalInput < 0) {
				if ( verticalInput > 0 ) {
					rollSide = -2; // left move roll
				} else {
					rollSide = -1; // left roll
				}
			}
			else if (horizontalInput > 0) {
				if ( verticalInput > 0 ) {
					rollSide = 2; // right move roll
				} else {
					rollSide = 1; // right roll
				}
			}
		}

		IsInCover = false;
		PAnimator.SetInteger("RollSide", rollSide);
		PAnimator.SetBool("Roll", isRolling);
	}

	void waitRoll() {
		// The Roll bool clears once the Roll-tagged state is entered. Until then RollingStarted
		// keeps the weapon out of the hands.
		if ( isRolling && currentStateInfoTag(0) == RollHashTag ) {
			isRolling = false;
			PAnimator.SetBool("Roll", isRolling);
			RollingStarted = false;
		} else if (isRolling) {
			RollingStarted = true;
		}
	}

	void stepOver()
	{
		if (isPassingOver) { // Previne toda vez que precionar tecla de executar
			return;
		}

		// The obstacle test also sets jumpType and jumpHeight, so it must run before the Animator
		// bool of that name is set.
		bool result 	= checkOrPassOverObstacle ();

		if (!result) {
			return;
		}

		processCharRotation = false;
		isPassingOver						= result;
		PAnimator.SetBool(jumpType, result);
		IsInCover = false;
	}

	bool checkOrPassOverObstacle () 
	{
		if ( isPassingOver ) {
			return false;
		}

		RaycastHit jumpHit;
		float rayLenght 	= 1.0f;
		float scale			= PTransform.lossyScale.y;
		float halfScale		= scale / 2;
		setPlayerPoints();

		Vector3 top 		= pTop;
		Vector3 down 		= pDown;
		Vector3 middle 		= pMiddle;
		
		// Ray from down position
		if ( Physics.Raycast(down, PTransform.forward, out jumpHit, rayLenght) ) {
			// Only a TPSA_JumpObject within 1 unit of the low probe counts. The target height is
			// the feet y plus half the character scale minus half the obstacle's y scale; with
			// both scales 1, the target is the feet y itself.
			if ( jumpHit.collider == null ) {
				return false;
			}

			TPSA_JumpObject obj = jumpHit.transform.GetComponent<TPSA_JumpObject>();
			
			if (obj == null) {
				return false;
			}
			
			string jType = System.Enum.GetName(typeof(TPSA_Jump.Type), obj.JumpType);

			obj = null;
			
			if ( jType.Length > 1 ) {
				// Calcula a height para o step up e over para que
				// quando o player ted colider não suba mais do que o necessário
				float stepHeight			= jumpHit.transform.lossyScale.y / 2;
				jumpHeight					= halfScale - stepHeight;
				jumpHeight					= PTransform.position.y + jumpHeight;

				jumpType 					= jType;
				bool checkMiddleJump	= Physics.Raycast (middle, PTransform.forward, rayLenght);
				
				// JumpOver (+0.8) and StepUp (+0.2) need the middle probe clear. JumpWall (+4.6)
				// needs the middle blocked and the top clear. Other type names fall through to
				// false.
				if ( !checkMiddleJump && jumpType == "JumpOver" ) {
					jumpHeight += 0.8f;
					PTransform.forward = -jumpHit.normal;
					return true;
				}

				if ( !checkMiddleJump && jumpType == "StepUp" ) {
					jumpHeight += 0.2f;				
					PTransform.forward = -jumpHit.normal;
					return true;
				}

				bool checkTopJump	= Physics.Raycast (top, PTransform.forward, rayLenght);

				if ( !checkTopJump && checkMiddleJump && jumpType == "JumpWall" ) {
					jumpHeight += 4.6f;
					PTransform.forward = -jumpHit.normal;
					return true;
				}
			}
		}

		return false;
	}

	void WaitStepOver ()
	{
		// Each frame in the Jump state lifts toward jumpHeight, holds isPassingOver and clears the
		// trigger bool. StepOverEnd then handles the collider.
		if ( currentStateInfoTag(0) == JumpHashTag ) {
			ApplyJumpHeight();

			if ( !startedJump ) {
				if ( jumpType == "StepUp" || jumpType == "JumpWall" )  {
					// os startedJump seta o valor para falso nessas condiçoes 
					// que sao setados no FixedUpdate.
					// Para as animaçoes de step up e wall, 
					// apos finalizado o script do teleporte, ele midifica
					// todos os itens que impedem de mover, por isso, elas nao pode
					// ter esse startedJump para garantir que, no final da animaçao, 
					// ira executar todos os items usando o "false".
					// Fazia isso para so startar o gravity somente apos finalizar a animacao de step.
					float normalizedTime = currentAnimationTime(0);
					if ( normalizedTime > 0 )  {
						startedJump = true;
					}
				} else {
					startedJump = true;
				}
			}

			isPassingOver						= true;
			PAnimator.SetBool(jumpType, false);

			StepOverEnd ();
		}
	}

	void ApplyJumpHeight() 
	{
		float yPos 					= jumpHeight;
		float normalizedTime 		= currentAnimationTime(0);

		// Height is applied only in the first 10% of the animation, as a per-frame lerp. At 0.09,
		// a 1 unit gap closes by 0.09 on the first frame; walls use a slower 0.02.
		if ( normalizedTime > 0 && normalizedTime < 0.1f ) {
			Vector3 newPosition 	= new Vector3(PTransform.position.x, yPos, PTransform.position.z);
			if (jumpType == "JumpWall") {
				PTransform.position		= Vector3.Lerp(PTransform.position, newPosition, 0.02f);
			} else {
				PTransform.position		= Vector3.Lerp(PTransform.position, newPosition, 0.09f);
			}
		}
	}

	void StepOverEnd () 
	{
		if ( currentStateInfoTag(0) == JumpHashTag ) {
			float normalizedTime 		= currentAnimationTime(0);
			
			// The collider is cut to 0.15 during the first 30% so it clears the obstacle. After
			// 60% the standing height, rotation and interaction come back.
			if ( normalizedTime > 0 && normalizedTime < 0.3f ) {
				PCollider.height 		= 0.15f;
			}
			
			if ( normalizedTime > 0.6f ) {
				if ( isPassingOver ) {
					isPassingOver 		= false;
				}
				
				PCollider.height 		= oldColliderHeight;
				processCharRotation = true;
			}
		}
	}

	public void SetPickObject (TPSA_PickObject obj)
	{
		// While a pickup plays, new offers are ignored, and a null offer keeps the current target.
		if (isPickingObject) { // Previne toda vez que precionar tecla de executar
			return;
		}

		if (obj != null) {
			objectToPickup = obj;
		}
	}

	void PickObject ()
	{
		if (!CanPickup) {
			return;
		}

		string newType = "Down";
		if (objectToPickup != null) {
			// The Animator bool is "Pick" plus the enum name. WaitPickObject clears PickDown,
			// PickMiddle and PickUp.
			newType = System.Enum.GetName(typeof(TPSA_PickPosition.Position), objectToPickup.PickPosition);
			
			if ( !PAnimator.GetBool("Pick" + newType) ) {
				PAnimator.SetBool("Pick" + newType, true);
			}
		}
	}

	void WaitPickObject ()
	{
		// isPickingObject stays set for the whole PickObject state and blocks canInteract.
		if ( currentStateInfoTag(0) == PickObjectHashTag ) {
			isPickingObject = true;
			PAnimator.SetBool("PickDown", false);
			PAnimator.SetBool("PickMiddle", false);
			PAnimator.SetBool("PickUp", false);
			PickUpEnd ();
		} else if (isPickingObject) {
			isPickingObject = false;
		}
	}

	void PickUpEnd ()
	{
		if ( currentStateInfoTag(0) == PickObjectHashTag ) {
			float normalizedTime = currentAnimationTime(0);
			// The item is handed over past 42% of the animation. Clearing objectToPickup and
			// CanPickup afterward makes it happen once.
			if ( normalizedTime > 0.42f ) {
				if ( objectToPickup != null && objectToPickup.ShowPickupMessage ) {
					TPSA_PlayerGUI.Instance.ShowPickupObject(objectToPickup.Texture, objectToPickup.Name);
				}

				if (objectToPickup != null && objectToPickup.Type == TPSA_Object.Type.Weapon) {
					PWController.DeactivateAllWeapons();
					PWController.PickUpWeapon(objectToPickup.Id);
					PInventory.AddWeapon(objectToPickup.Id, objectToPickup.Description, objectToPickup.Texture, string.Empty);
					Destroy(objectToPickup.gameObject);
				} else if (objectToPickup != null) {
					if (objectToPickup.Type == TPSA_Object.Type.BulletBox) {
						// A bullet box is stored under the id of the weapon using its bullet type.
						// When no weapon matches, nothing is added, though the object is still
						// destroyed.
						TPSA_WeaponConfig cWeap = PWController.GetWeaponByType(objectToPickup.BulletType);
						if (cWeap != null) {
							PInventory.AddItem(objectToPickup.Name, cWeap.WeaponId, TPSA_Object.Type.BulletBox, objectToPickup.Description, objectToPickup.Quantity, objectToPickup.Texture, true);
							cWeap = null;
						}
					} else {
						PInventory.AddItem(objectToPickup.Name, objectToPickup.Id, objectToPickup.Type, objectToPickup.Description, objectToPickup.Quantity, objectToPickup.Texture, true);
					}
					Destroy(objectToPickup.gameObject);
				}
				
				CanPickup					 = false;
				objectToPickup				 = null;
			}
		}
	}

	public void Heal() {
		// Healing needs missing health and a bandage; id 0 is used for the bandage lookup.
		// IsHealing drives the Heal Animator bool.
		if ( Health >= MaxHealth ) {
			return;
		}
		
		if ( wasHealing ) {
			return;
		}

		// Check if has bandage
		TPSA_InventoryItem bandage = PInventory.GetIInventoryItemByType(TPSA_Object.Type.Bandage, 0);
		
		if (bandage == null || bandage.Qtd <= 0) {
			return;
		}

		wasHealing = true;
		IsHealing = true;
	}

	void WaitHeal() 
	{
		// Entering the layer-2 Heal state clears the trigger. Past 53% one bandage is used,
		// guarded by wasHealing so it runs once per heal.
		if ( currentStateInfoTag(2) == HealHashTag )  {
			IsHealing = false;
			float normalizedTime  = currentAnimationTime(2);
			if ( normalizedTime > 0.53f ) {
				if ( wasHealing ) {
					UseBandage();
				}
				wasHealing 	= false;
			} else {
				wasHealing 	= true;
			}
		}
	}

	void UseBandage() {
		// Check if has bandage
		TPSA_InventoryItem bandage = PInventory.GetIInventoryItemByType(TPSA_Object.Type.Bandage, 0);
		
		if (bandage == null || bandage.Qtd <= 0) {
			return;
		}

		// Heals half of MaxHealth, capped. At 30 of 100 health the result is 80; at 70 it stops at
		// 100.
		Health += MaxHealth / 2;
		
		if ( Health > MaxHealth ) {
			Health = MaxHealth;
		}
		
		PInventory.UseItem(bandage.Name, bandage.Id, bandage.Type, -1);
	}

	/// <summary>
	/// The Weapon integer drops to 0 while busy. IsHoldingWeapon needs a weapon with a left-hand IK
	/// target and no blocking action on layers 0 to 2.
	/// </summary>
	void WeaponCheck () 
	{
		// Check if we can set weapon in hand
		if ( !canInteract() || currentStateInfoTag(0) == RollHashTag || currentStateInfoTag(0) == SlideHashTag || IsReloading || IsPushing ) {
			PAnimator.SetInteger("Weapon", 0);
		} else {
			if ( PAnimator.GetInteger("Weapon") != WeaponId ) {
				PAnimator.SetInteger("Weapon", WeaponId);
			}
		}
		
		// Check if we can hold weapon
		if (WeaponId > 0 && currentStateInfoTag(1) != NoWeaponHashTag && !isPickingObject && !isPassingOver && !wasFalling && !IsReloading && !IsPushing && IsGrounded && !wasHealing && currentStateInfoTag(2) != HealHashTag && !RollingStarted && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(0) != SlideHashTag) {
			// Check if the player is holding the gun
			if (PWController.CurrentSelectedWeapon != null && PWController.CurrentSelectedWeapon.LeftHandIK != null) {
				IsHoldingWeapon = true;
			} else {
				IsHoldingWeapon = false;
			}
		} else {
			IsHoldingWeapon = false;
		}
		
		// Check if can aim
		if ( PAnimator.GetBool("CantAim") != PWController.ReachMinimumDistance ) {
			// CantAim mirrors the weapon controller's minimum distance check.
			PAnimator.SetBool("CantAim", PWController.ReachMinimumDistance);
		}
	}
	
	bool canInteract() {
		if (IsDead) {
			return false;
		}
		
		// Gate for starting player actions: dead, busy, airborne or any pickup or heal state
		// blocks them.
		if (isPickingObject || isPassingOver || wasFalling || !IsGrounded || wasHealing || IsHealing || isSliding || IsReloading || currentStateInfoTag(0) == PickObjectHashTag || currentStateInfoTag(2) == HealHashTag) {
			return false;
		}
		return true;
	}

	int currentStateInfoTag(int layer) {
		// normalizedTime counts loops, so values above 1 mean the state has looped.
		return PAnimator.GetCurrentAnimatorStateInfo(layer).tagHash;
	}

	float currentAnimationTime(int layer) {
		return PAnimator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
	}
	#endregion
	
	#region Public Interface Functions
	
	public void HitEnemyWithMelee(GameObject hitObject, RaycastHit hit)
	{
		// && binds tighter than ||, so a hit lands while attacking, or in the Attack state outside
		// a transition.
		if ( IsAttacking || currentStateInfoTag(0) == AttackHashTag && !PAnimator.IsInTransition(0) ) {
			PWController.MeleeAttack(hitObject, hit);
		}
	}
	
	public void ReceiveDamage(TPSA_Damage dmg)
	{
		// Damage is ignored while the hit reaction plays.
		if (IsDead || currentStateInfoTag(0) == HitHashTag) {
			return;
		}
		
		if (Health > 0) {
			
			Health		-= dmg.Damage;

			// The reversed ray goes into local space, gets 0.2 of random jitter and is flattened.
			// Positive z (shot from the front) gives HitSide 1, and negative gives -1.
			Vector3 direction = -dmg.ray.direction;
			Vector3 dir = PTransform.InverseTransformDirection(direction);
			dir += Random.insideUnitSphere * 0.2f;

			dir.y = 0;
			dir = dir.normalized;

			float dirSide = dir.z;
			int dirSideInt = 1;

			if (dirSide > 0) {
				dirSideInt = 1;
			}

			if ( dirSide < 0 ) {
				dirSideInt = -1;
			}

			// check animation side
			if ( !PAnimator.GetBool("GetHit") && currentStateInfoTag(0) != HitHashTag ) {
				PAnimator.SetInteger("HitSide", dirSideInt);
				PAnimator.SetBool("GetHit", true);
			}
			
			if (Health <= 0 ) {
				Die ();
			}
		} else {
			Die();
		}
	}

	void WaitHit() {
		// A hit reaction cancels aim, grenade, heal, attack, cover and pushing, and clears their
		// Animator bools.
		if ( currentStateInfoTag(0) == HitHashTag ) {
			IsHoldingGrenade = false;
			IsAimed = false;
			wasHealing = false;
			wasUncovering = false;
			IsAttacking = false;
			IsInCover = false;
			IsPushing = false;
			processCharRotation = true;

			PAnimator.SetBool("Grenade", false);
			PAnimator.SetBool("StartCover", false);
			PAnimator.SetBool("InCover", false);
			PAnimator.SetBool("GetHit", false);
		}
	}

	void Die()
	{
		if ( !IsDead ) {
			IsDead				= true;

			// The ragdoll copies this pose by matching transform names, using the first same-named
			// bone. This object is then deactivated.
			GameObject clone = (GameObject) Instantiate(RagDoll, PTransform.position, PTransform.rotation);

			Transform[] allChildrens = clone.GetComponentsInChildren<Transform>(); 	// new bones
			Transform[] mChildrens = GetComponentsInChildren<Transform>(); 	// old bones

			for (int n = 0; n < allChildrens.Length; n++) {
				for (int i = 0; i < mChildrens.Length; i++) {
					if (mChildrens[i].name.CompareTo(allChildrens[n].name) == 0) {
						allChildrens[n].position = mChildrens[i].position;
						allChildrens[n].rotation = mChildrens[i].rotation;
						break;
					}
				}
			}

			gameObject.SetActive(false);
		}
	}
	#endregion
}
