/*
 * Drives a stationary enemy soldier that shoots the player. Start creates timer objects from a
 * prefab and finds the player. Once isStartFiring is set from outside, each frame the soldier
 * faces the player and plays a firing clip. Each time the fire timer toggles, it takes
 * SoldierBulletHitPlayerHealthFactor from Constants.PlayerHealth and notifies the scene's
 * Broadcaster. When isDestroyed becomes true, it reports the death through the Broadcaster once.
 */
using UnityEngine;

public class EnemySoldierTowers : MonoBehaviour
{
    [System.Serializable]
    public class Anim
    {
        /// <summary>
        /// FireAnimations[0] is always the clip used, and InitailaizeDeath picks an index from 0 to
        /// 3, so at least four death clips are needed.
        /// </summary>
        public AnimationClip[] DeathAnimations;
        public AnimationClip[] FireAnimations;
        public AnimationClip Butt_Kick;
        public AnimationClip Down_Back;
        public AnimationClip Down_Forward;
        public AnimationClip Fire_Running;
        public AnimationClip Fire_Walking;
        public AnimationClip From_Laying_To_Standing;
        public AnimationClip From_Squat_To_Standing;
        public AnimationClip From_Standing_To_LayDown;
        public AnimationClip From_Laying_To_Squat;
        public AnimationClip From_Squat_To_Laying;
        public AnimationClip Gernade_Throw;
        public AnimationClip IDLE;
        public AnimationClip JUMP;
        public AnimationClip Knocked_Backward;
        public AnimationClip Knocked_Forward;
        public AnimationClip Looking_Around_Squat;
        public AnimationClip Moving_Left;
        public AnimationClip Moving_Right;
        public AnimationClip Pointing_Standing;
        public AnimationClip Recover_From_Knocked_Backward;
        public AnimationClip Recover_From_Knocked_Forward;
        public AnimationClip Reload_Squat;
        public AnimationClip Reload_Standing;
        public AnimationClip RUN;
        public AnimationClip Walking;
        public AnimationClip Walking_Back;
    }
    public Anim anim;
    public Transform Player;
    public Transform[] EnemySoldierInitialpositions;
    int EnemyPositionIndex;
    int EnemyInitialPositionIndex;
    public GameObject prefab_timer;
    public bool isDestroyed;
    bool IsSoldierFiring;
    bool EndAnimation;
    /// <summary>
    /// Only SoldierFireTimer gates damage: one hit to the player per toggle.
    /// </summary>
    Timer SoldierFireTimer;
    Timer SoldierFireDurationTimer;
    bool isTutorialSoldierKilled;
    bool isFiring;
    public bool isStartFiring;
    public Transform target;
    public int moveSpeed;
    public int rotationSpeed;
    public bool MoveCompleted;
    public bool HitBullet;
    Vector3 EnemyFirstPosition;
    float rx;
    float rz;
    /// <summary>
    /// The field initializer copies Constants.SoldierHealth when the component is created; an
    /// inspector value replaces it, and later changes to the constant do not reach existing
    /// soldiers.
    /// </summary>
    public float SoldierHealth = Constants.SoldierHealth;
    bool EnemyDestroyedMsgSent;
    public Camera CivilFighterCamera;
    public Camera CivilFighterCamera1;
    public Camera CivilFighterCamera2;
    public float width = 5f;
    public float Range = 5f;
    public float newWidth = 1f;
	// Use this for initialization
	void Start ()
    {
        // Each call makes a separate timer object, with durations of 1 and 2 passed to
        // SetTimeDuration.
        SoldierFireTimer = CreateTimer(1f); 
        SoldierFireDurationTimer = CreateTimer(2f);
        // Needs a scene object tagged Player and one named Player; the tagged one becomes target,
        // and the named one is what the soldier turns toward.
        GameObject playerobj = GameObject.FindGameObjectWithTag("Player");
        target = playerobj.transform;
        MoveCompleted = true;
        Player = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isStartFiring)
        {
            // Calling LookAt every frame keeps the soldier turned toward the player while it
            // fires.
            if (!isDestroyed) gameObject.transform.LookAt(Player);
            isFiring = true;
            // isFiring is never cleared in this class, so once set, damage keeps coming until
            // isDestroyed is true.
            MoveCompleted = true;
            if (!isDestroyed)
            {
                looktowardsplayer();
            }
        }
        else
        {
            // Without the firing flag the soldier idles, crossfading to IDLE every frame.
            animation.CrossFade(anim.IDLE.name, 0.1f);
        }
        
        if (!isDestroyed && !isDestroyed && isFiring)
        {
            // Damage pauses while the game is over or paused, but the fire animation keeps
            // playing.
            if (!Constants.isGameOver && !Constants.isGamePaused)
            {
                if (SoldierFireTimer.Toggle ())
                {
                    // For example, starting from 99 health with a factor of 1, the player survives
                    // 98 hits and reaches zero on the 99th.
                    Constants.PlayerHealth -= Constants.SoldierBulletHitPlayerHealthFactor;
                    // Looks up the Broadcaster by name on every hit, and EventBroadcaster then
                    // raises its static event.
                    GameObject.Find("Broadcaster").GetComponent<EventBroadcaster>().SoldierBulletCollidePlayer();
                }    
            }
            
        }
        if (isDestroyed && !EnemyDestroyedMsgSent)
        {
            GameObject.Find("Broadcaster").GetComponent<EventBroadcaster>().EnemyDestroyed();
            EnemyDestroyedMsgSent = true;
        }
	}
    void looktowardsplayer()
    {
        int fire_type = UnityEngine.Random.Range(0, 2);
        animation.CrossFade(anim.FireAnimations[0].name, 0.1f);
        // Runs on every frame in which the soldier fires and is not destroyed.
        EnemyStartFiring();
    }
    void EnemyStartFiring()
    {
        SoldierFireTimer.StartTimer();
        IsSoldierFiring = true;
    }

    void InitailaizeDeath()
    {
        // With int arguments the upper bound is excluded, so the result is 0 to 3.
        int random_type = Random.Range(0, 4);
        animation.CrossFade(anim.DeathAnimations[random_type].name, 0.1f);
    }
    
    /// <summary>
    /// Each call instantiates a new timer object at the origin; prefab_timer must carry a Timer
    /// component or the next line gets null.
    /// </summary>
    private Timer CreateTimer(float delay_ )
    {
		GameObject timerObject = (GameObject)Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = timerObject.GetComponent<Timer>();
        timer.SetTimeDuration(delay_);
        return timer;
    }
}
