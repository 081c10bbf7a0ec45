/*
 * Drives an enemy soldier's movement and firing. While isStartFiring is set, the soldier claims a
 * free slot from a position dictionary shared through the EnemyPositionController, runs there with
 * iTween, then turns to the player and fires. Each second of firing drains player health, and
 * after two seconds the soldier moves to another slot. When not firing, it wanders around its
 * spawn point and idles five seconds between walks. Slot occupancy is written both to the
 * dictionary taken from Controller and to the one on the EnemyPositions object, and both are
 * updated on each move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyMovementScript : MonoBehaviour {


	[System.Serializable]
	public class Anim
	{
		public AnimationClip DeathAnimations;
		public AnimationClip FireAnimations;
		public AnimationClip IDLE;
		public AnimationClip RUN;
		public AnimationClip Walking;
	}
	
	public Anim anim;
	public Transform Player;
	/// <summary>
	/// The field initializer copies Constants.SoldierHealth when the component is created.
	/// </summary>
	public float SoldierHealth = Constants.SoldierHealth;
	public Transform[] EnemySoldierInitialpositions;
	int EnemyPositionIndex;
	int EnemyInitialPositionIndex;
	public GameObject prefab_timer;
	
	public bool isStartFiring= true;
	bool IsSoldierFiring;
	bool EndAnimation;
	Timer SoldierFireTimer;
	Timer SoldierFireDurationTimer;
	public bool isDestroyed;
	public float RandomMovementRange = 5.0f;
	public GameObject Controller;
	bool isTutorialSoldierKilled;
	bool isFiring;
	/// <summary>
	/// -1 means no slot has been claimed yet, so there is nothing to release.
	/// </summary>
	int heliPositionIndex = -1;
	/// <summary>
	/// Maps a slot index to true when the slot is free and false when it is taken. Start replaces
	/// it with the controller's dictionary.
	/// </summary>
	Dictionary<int, bool> heliPositionsDictionary = new Dictionary<int, bool>();
	public float width = 5;
	public float Range = 5;
	public float newWidth = 1;
	public Transform target;
	public int moveSpeed;
	public int rotationSpeed;
	int initialMoveCount;
	public  bool MoveCompleted;
	public bool HitBullet ;
	public bool level5hitCheck = true;
	Vector3 EnemyFirstPosition;
	public float rx;
	public float rz;
	bool EnemyDestroyedMsgSent;
	public Transform[] heliPositions;
	public string targetTag;
	public bool level5Check;
	void Start() {
		
		// An object tagged targetTag must exist, otherwise goTarget is null when its transform is
		// read.
		GameObject goTarget = GameObject.FindGameObjectWithTag(targetTag);
		target = goTarget.transform;
	
		MoveCompleted = true;
		EnemyFirstPosition = gameObject.transform.position;	
		if(Constants.levelid != 9){
			// Player is found by a name equal to targetTag. On level 9 it keeps whatever was
			// assigned in the inspector.
			Player = GameObject.Find(targetTag).transform;
		}
		// Both the slot transforms and the occupancy dictionary come from the controller object
		// wired into Controller.
		heliPositions = Controller.GetComponent<EnemyPositionController>().EnemySoldierMovementPositions;
		heliPositionsDictionary = Controller.GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary;

		// The one-second timer applies damage, and the two-second timer decides when the soldier
		// relocates.
		SoldierFireTimer = CreateTimer(1f);
		SoldierFireDurationTimer = CreateTimer(2f);
		isDestroyed = false;
	}
	void Update() {
	
		// Every frame after the soldier is destroyed, its claimed slot is marked free again in the
		// EnemyPositions controller.
		if (isDestroyed && heliPositionIndex >= 0) {
			GameObject.Find("EnemyPositions").GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary[heliPositionIndex] = true;
		}
		if (level5Check && level5hitCheck) {
			looktowardsplayer ();
		}
		if (isStartFiring) {
			MoveCompleted = false;
			if (!isDestroyed) {
				// initialMoveCount makes the first relocation happen only once, on the first frame
				// that firing is allowed.
				if (initialMoveCount == 0) {
					initialMoveCount++;
					
					SoldierMoveToNextPosition ();
				}
			
				if (isFiring && !Constants.isGameOver && !Constants.isGamePaused) {
						
					// Each time the fire timer toggles, the player loses playerHealthFactor
					// health.
					if (SoldierFireTimer.Toggle ()) {
						Constants.playerTotalHealth -= Constants.playerHealthFactor;
					}

					if (SoldierFireDurationTimer.Toggle ()) {
						SoldierMoveToNextPosition ();
					}
				}	
			}
		} else if (MoveCompleted && !level5Check) {
			// Clearing MoveCompleted stops a new walk from starting every frame.
			// ResetMovementPosition sets it again after the five-second idle.
			MoveEnemyRandomly ();
			MoveCompleted = false;
		}

		if (isDestroyed) {
			if (!EnemyDestroyedMsgSent) {
			}
		}
		
	}

	/// <summary>
	/// Runs as iTween's oncomplete after a run, and also every frame while level5Check and
	/// level5hitCheck are both set. It faces the player and plays the fire clip, then either starts
	/// the firing timers or, on level 5, raises the end-point flag three seconds later.
	/// </summary>
	void looktowardsplayer() {
		gameObject.transform.LookAt (Player);
		animation.CrossFade (anim.FireAnimations.name, 0.1f);
		if (Constants.isLevel5 == false) {
			EnemyStartFiring ();
		} else {
			StartCoroutine(playerDeath());
		}
	}

	void EnemyStartFiring() {
		SoldierFireTimer.StartTimer ();
		SoldierFireDurationTimer.StartTimer ();
		isFiring = true;
	}

	/// <summary>
	/// Stops both timers, then redraws random slot indexes until the dictionary reports one free.
	/// At least one free slot is needed to leave the loop, and the keys must be 0 through Count-1
	/// for every draw to be found.
	/// </summary>
	void SoldierMoveToNextPosition() {
		SoldierFireTimer.Stop ();
		SoldierFireDurationTimer.Stop ();
		int previousIndex = heliPositionIndex;
		heliPositionIndex = Random.Range (0, heliPositionsDictionary.Count);
		while(heliPositionsDictionary[heliPositionIndex] != true)
		{
			heliPositionIndex = Random.Range(0, heliPositionsDictionary.Count);
		}
			// The previous slot is released only after the new one is picked, so the soldier
			// cannot pick the slot it is leaving.
			if (previousIndex >= 0) heliPositionsDictionary[previousIndex]=true;
		heliPositionsDictionary[heliPositionIndex]=false;
		GameObject.Find("EnemyPositions").GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary[heliPositionIndex] = false;
		if (previousIndex >= 0) GameObject.Find("EnemyPositions").GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary[previousIndex] = true;
		animation.CrossFade(anim.RUN.name, 0.1f);

		iTween.LookTo(gameObject, heliPositions[heliPositionIndex].position, 2f);
		// Runs to the chosen slot's transform, and iTween calls looktowardsplayer on this object
		// when it arrives.
		iTween.MoveTo(gameObject, iTween.Hash("position",heliPositions[heliPositionIndex], "EaseType", "linear", "speed",1.0f, "oncomplete", "looktowardsplayer","time",0.5f));

	}

	/// <summary>
	/// Picks a point within RandomMovementRange of the spawn position on x and z, faces it and
	/// walks there, with stopanimation running on arrival. For example, a range of 5 and rolls of 2
	/// and -3 give spawn + (2, 0, -3).
	/// </summary>
	void MoveEnemyRandomly() {
		if (!isDestroyed) {
			rx = Random.Range(-RandomMovementRange, RandomMovementRange);
			rz = Random.Range(-RandomMovementRange, RandomMovementRange);

			Vector3 dest = EnemyFirstPosition;
			dest.x = dest.x + rx;
			dest.z = dest.z + rz;

			gameObject.transform.LookAt(dest);
			iTween.MoveTo(gameObject, iTween.Hash("position",dest, "EaseType", "linear","speed",1.0f, "oncomplete", "stopanimation"));
			animation.CrossFade(anim.Walking.name, 0.1f);

		}

		
	}

	/// <summary>
	/// Switches to idle and starts the five-second wait that allows wandering again.
	/// </summary>
	void stopanimation() {
		if (!isDestroyed) {
			int i = Random.Range(0, 3);
			animation.CrossFade(anim.IDLE.name, 0.1f);
			
			StartCoroutine( ResetMovementPosition());
		}

	}

	IEnumerator ResetMovementPosition() {
		
		
		yield return new WaitForSeconds(5f);
		MoveCompleted = true;
	}
	/// <summary>
	/// Halts any iTween motion and blocks further wandering before playing the death clip.
	/// </summary>
	void InitailaizeDeath()
	{
		iTween.Stop(gameObject);
		
		MoveCompleted = false;
		int i = Random.Range(0, 4);
		animation.CrossFade(anim.DeathAnimations.name, 0.1f);
	}

	/// <summary>
	/// After three seconds, raises the global end-point flag.
	/// </summary>
	IEnumerator playerDeath(){
		yield return new WaitForSeconds(3);
		Constants.EndPointCheck=true;
		}
	/// <summary>
	/// Each timer lives on its own instantiated prefab object, and the returned component is set to
	/// the given duration.
	/// </summary>
	Timer CreateTimer(float delay_){
		GameObject timer_object = (GameObject) Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = timer_object.GetComponent<Timer>();
		timer.SetTimeDuration(delay_);
		return timer;
	}
}
