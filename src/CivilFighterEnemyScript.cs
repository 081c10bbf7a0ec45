/*
 * Drives one enemy soldier. While isStartFiring is set and the soldier is not destroyed, it faces
 * the player each frame and plays the fire clip. Whenever SoldierFireTimer.Toggle() returns true
 * it flashes the muzzle (plus a blood splat on level 5) and takes a fixed amount from the shared
 * player health in Constants. With firing off it only faces the player in idle, unless hoMoveCheck
 * is set. Two iTween routines move it: one claims a free cover slot, and one wanders near its
 * spawn point. Start must build the timers before Update uses them.
 */
using UnityEngine;
using System.Collections.Generic;
public class CivilFighterEnemyScript : MonoBehaviour
{
	[System.Serializable]
	public class Anim
	{
		public AnimationClip FireAnimations;
		public AnimationClip Walking;
		public AnimationClip DeathAnimations;
		public AnimationClip IDLE;
		public AnimationClip RUN;
	}

	public Anim anim;
	public Transform Player;
	public Transform [] EnemySoldierInitialpositions;
	public float SoldierHealth = Constants.SoldierHealth;
	int EnemyPositionIndex;
	int EnemyInitialPositionIndex;
	public GameObject prefab_timer;
	public bool isStartFiring = true;
	bool IsSoldierFiring;
	bool EndAnimation;
	Timer SoldierFireTimer;
	Timer BloodSplatTimer;
    /// <summary>
    /// Maps a cover slot index to true when the slot is free and false when taken;
    /// SoldierMoveToNextPosition both reads and writes it.
    /// </summary>
    Dictionary<int,bool> heliPositionsDictionary = new Dictionary<int, bool>();
    public bool isDestroyed;
	public GameObject Controller;

	bool isTutorialSoldierKilled;

	bool isFiring;
	int heliPositionIndex ;
    public Transform target;
    public int moveSpeed;
    public int rotationSpeed;
    int i;
	public bool MoveCompleted;
    public bool HitBullet;
	Vector3 EnemyFirstPosition;
	public float RandomMovementRange = 5f;
	public float rx, rz;
    public float width = 5;
    public float Range = 5;
    public float newWidth = 1;
	bool EnemyDestroyedMsgSent;
	
	public UnityEngine.Transform[] heliPositions;
	public string targetTag;
	public GameObject MuzzleFlash;
	public GameObject BloodSplat;
    public bool isVehicleSoldier;
    public bool hoMoveCheck;
    void Start()
    {
        target = GameObject.FindGameObjectWithTag(targetTag).transform;
        MoveCompleted = true;
		// MoveEnemyRandomly picks every wander point relative to this spawn position, so the
		// soldier never strays more than RandomMovementRange per axis from it.
		EnemyFirstPosition = gameObject.transform.position;
        Player = GameObject.Find(targetTag).transform;
		SoldierFireTimer = CreateTimer (0.8f);
		BloodSplatTimer = CreateTimer(2); 
		SoldierFireTimer.StartTimer();
		isDestroyed = false;

	}
	
	void Update ()
    {
		if (isStartFiring) {
			if(!isDestroyed)
            {
				looktowardsplayer();
				if(SoldierFireTimer.Toggle())
                {
					MuzzleFlash.SetActive(true);
					if(Constants.levelid==5){
					BloodSplat.SetActive(true);
					}
					// These are called by name after delays, so the flash shows for 0.2 s and the
					// splat for 0.5 s; renaming either method breaks them silently.
					Invoke("muzzleFireDisable",0.2f);
					Invoke("BloodDisable",0.5f);
					// Damage is applied on every shot with no hit test, so each active soldier
					// drains the shared total on its own cadence.
					Constants.playerTotalHealth -= Constants.playerHealthFactor;
				}
			}
        }
        else
        {
            if (!hoMoveCheck)
            {
                looktowardsPlayerIdle();
            }
		}
	}
	void muzzleFireDisable(){
		MuzzleFlash.SetActive(false);
	}
	void BloodDisable(){
		if (Constants.levelid == 5) {
						BloodSplat.SetActive (false);
				} 
	}

	void looktowardsplayer()
    {
		gameObject.transform.LookAt(Player);
		animation.CrossFade (anim.FireAnimations.name,0.1f);
    }

    void looktowardsPlayerIdle()
    {
        gameObject.transform.LookAt(Player);
        animation.CrossFade (anim.IDLE.name,0.1f);
    }

    void SoldierMoveToNextPosition()
    {
		SoldierFireTimer.Stop();
		// Remembers the slot being left so it can be marked free once the new one is taken.
		int prevIndex = heliPositionIndex;

		// The integer overload excludes the maximum, so with 4 slots this picks 0 to 3.
		heliPositionIndex = UnityEngine.Random.Range(0,heliPositionsDictionary.Count);
		
		// Rerolls until a free (true) slot comes up; the loop has no other exit, so at least one
		// slot must be free when this runs.
		while(heliPositionsDictionary[heliPositionIndex] == false){
			heliPositionIndex = UnityEngine.Random.Range(0, heliPositionsDictionary.Count);
			
		}
		heliPositionsDictionary[prevIndex]=true;
		heliPositionsDictionary[heliPositionIndex]=false;

        // Mirrors the claim and release into the scene-wide EnemyPositionController, so other
        // soldiers see the same occupancy.
        GameObject.Find("EnemyPositions").GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary[heliPositionIndex] = false;
        GameObject.Find("EnemyPositions").GetComponent<EnemyPositionController>().EnemySoldierMovePositionDictionary[prevIndex] = true;
		
		animation.CrossFade(anim.RUN.name,0.1f);

        iTween.LookTo(gameObject,heliPositions[heliPositionIndex].position,2);
		
		// On arrival iTween calls looktowardsplayer, which restores the fire clip and facing.
		iTween.MoveTo(gameObject, iTween.Hash("position", heliPositions[heliPositionIndex], "EaseType", "linear", "speed", 1f, "oncomplete", "looktowardsplayer","time",0.5f));
		
	}
	
	void MoveEnemyRandomly()
    {
        if(!isDestroyed)
        {
		// Each offset lies in [-RandomMovementRange, RandomMovementRange]; for example rx 3 and rz
		// -4 give a point 5 units from the spawn point.
		rx =  UnityEngine.Random.Range (-RandomMovementRange,RandomMovementRange);
		rz =  UnityEngine.Random.Range (-RandomMovementRange,RandomMovementRange);
		Vector3 randomPos = EnemyFirstPosition;
		randomPos.x += rx;
		randomPos.z += rz;
		gameObject.transform.LookAt (randomPos);
				
		// A speed (rather than a time) makes the walk duration grow with distance, and the walk
		// clip plays during it.
		iTween.MoveTo(gameObject, iTween.Hash("position", randomPos,"EaseType", "linear", "speed", 1f, "oncomplete", "stopanimation"));

		animation.CrossFade(anim.Walking.name,0.1f);
        }
	}
	
	
	Timer CreateTimer(float delay_)
	{
		// Each timer gets its own instance of prefab_timer, so the fire and blood timers run
		// independently.
		GameObject timerObject = (GameObject) Instantiate (prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = timerObject.GetComponent<Timer> ();
		timer.SetTimeDuration (delay_);
		
		return timer;
	}
}
