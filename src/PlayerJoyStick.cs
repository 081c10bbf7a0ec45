/*
 * Steers the horse from an on-screen joystick whose position is in normalized screen coordinates.
 * Update latches onto the first touch that hits the texture and aligns player and camera yaw once
 * per press. Each frame, moveJoyStick clamps the knob offset and picks a speed tier, then
 * moveHorseWithRotation turns and moves the CharacterController. Lifting every finger recentres
 * the knob and stops the horse.
 */
using UnityEngine;

public class PlayerJoyStick : MonoBehaviour {

	public Transform player;
	public Transform characterpositioncube;
	public Transform MainCamera;
	private float speed = 1f;
	public float playerSpeed = 0.5f;
	/// <summary>
	/// Largest knob offset from rest, as a fraction of the screen.
	/// </summary>
	public float maxJoyDelta = 0.05f;

	bool isonetimeonly;
	private CharacterController controller;
	private int touchToWatch = -1;


	private bool isMovingBackWard=false;
	public TPSA_PlayerController PlayerMove;

	private Vector3 joystickOrigionalpos;
	private Vector3 joyDelta = new Vector3(0, 0, 0);
	private Transform joyTrans;
	private bool isJoyStickTouched = false;
	private int animIndex = 3;
	private float distanceSpeed;
	public GameObject Pivot;

	string[] AnimationClipsIdle;
	string[] AnimationClipsWalk;


	// Use this for initialization
	void Start () 
	{
		joyTrans = transform;
		joystickOrigionalpos = transform.position;
		AnimationClipsIdle = new string[]{"Idle", "Idle", "Idle", "Idle", "Idle", "Idle"};
		AnimationClipsWalk = new string[]{"A_walk", "A_walk", "A_run"};
	}

	void Update()  
	{
		controller = player.gameObject.GetComponent<CharacterController>();
		// Runs once per press: isonetimeonly stays set until all touches end, so the camera
		// realignment doesn't repeat while steering.
		if(isJoyStickTouched && !isonetimeonly)
		{
			isonetimeonly = true;
			Debug.Log("coming in camera angle reset");
			player.transform.localEulerAngles = new Vector3(0f, MainCamera.transform.localEulerAngles.y, 0f);
			MainCamera.transform.localEulerAngles = new Vector3(0f, player.transform.localEulerAngles.y, 0f);
			MainCamera.GetComponent<SmoothFollowOld>().angle_offsetX =0f;
		}

		if(!Constants.isGamePaused)
		{
			if(Input.touchCount > 0 && !isJoyStickTouched) 
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{
					if(guiTexture != null)
					{
						if (guiTexture.HitTest(Input.GetTouch(i).position)==true)
						{
							isJoyStickTouched = true;	
							// Index of the hitting touch; moveJoyStick reads this index, not
							// always touch 0.
							touchToWatch = i;
							break;
						}
					}	
				}
			} 
			else if(Input.touchCount == 0 && isJoyStickTouched) 
			{
				isJoyStickTouched = false;
				isonetimeonly = false;
				PlayerMove.CurrentSpeed =0f;
				joyTrans.position = joystickOrigionalpos;
				touchToWatch =-1;
				Constants.isHorseMoving=false;
			}

			if(isJoyStickTouched)
			{
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).position.x< Screen.width/1)
					{
						joyTrans.position = moveJoyStick();
						moveHorseWithRotation();
					}
					else
					{
						isJoyStickTouched = false;
						PlayerMove.CurrentSpeed =0f;
						joyTrans.position = joystickOrigionalpos;
					}
				}
			}
		}

	}
	
	Vector3 moveJoyStick()
	{
		// Touches after a lifted finger move down one index, so the watched one is at most the last.
		touchToWatch = Mathf.Min(touchToWatch, Input.touchCount - 1);
		float x = Input.GetTouch(touchToWatch).position.x / Screen.width;
		float y = Input.GetTouch(touchToWatch).position.y / Screen.height;
		// Example: a touch 0.08 right of rest is clamped to 0.05, giving joyDelta (0, 0, 0.05).
		Vector3 pos =  Vector3.ClampMagnitude(new Vector3(x - joystickOrigionalpos.x, y - joystickOrigionalpos.y, 0f), maxJoyDelta) + joystickOrigionalpos;
		joyDelta =  new Vector3(-1 * (pos.y - joystickOrigionalpos.y), 0 ,pos.x - joystickOrigionalpos.x);
		
		distanceSpeed = Vector3.Distance(pos,joystickOrigionalpos);
		// Exactly 0.11 matches neither branch and keeps the previous CurrentSpeed.
		if(pos.y < 0.11)
		{
			PlayerMove.CurrentSpeed =-1f;
		}
		if(pos.y >0.11)
		{
			PlayerMove.CurrentSpeed =1f;
		}
		// With the default maxJoyDelta of 0.05 the distance never exceeds 0.05, so only speed
		// tiers 1 and 2 are reachable.
		if(distanceSpeed < 0.04 || isMovingBackWard)
		{
			speed = 1;
			runWalkAnim(1);
		}
		else if(distanceSpeed>=0.04 && distanceSpeed <=0.07)
		{
			speed = 2;		
			runWalkAnim(0);
		}
		else if(distanceSpeed > 0.07 )
		{
			speed = 3;
			runWalkAnim(2);
		}
		
		return pos;	
	}
	
	public void runIdleAnim()
	{
		if(!Constants.isHorseAnimatingJumporRearUp)
		{
			player.animation.Play(AnimationClipsIdle[animIndex]);
			// Starts at 3, steps up to 5, then wraps to 1, so later calls cycle 1 to 5.
			animIndex++;
			if(animIndex > 5)
			{
				animIndex = 1;
			}
		}
	}
	public void runWalkAnim(int animIndexX)
	{
		
		if(!Constants.isHorseAnimatingJumporRearUp)
		{
		}
		
	}
	
	public void moveHorseWithRotation()
	{
		if(!Constants.isStandAnimRunning)
		{
			// The turn is in degrees per frame, not scaled by Time.deltaTime.
			player.Rotate(player.up * joyDelta.z * speed * 10f);
		
			// The -1 cancels the sign on joyDelta.x, so pushing up moves forward: an upward offset
			// of 0.03 at speed 1 and playerSpeed 0.5 gives 0.225 units per second.
			controller.Move((player.forward * joyDelta.x -player.right * joyDelta.z)* playerSpeed * Time.deltaTime * -1 * speed *15f);
			Constants.isHorseMoving=true;
		}
	}
}
