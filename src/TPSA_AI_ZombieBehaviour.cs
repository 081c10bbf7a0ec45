/*
 * Drives one zombie. Every frame it reads the child eyes' ray hits and the ears' trigger flag,
 * picks Idle or Following, steers a NavMeshAgent toward the player, and turns animator states into
 * sounds and flag changes. Damage arrives through ReceiveDamage, which lowers Life, may start a
 * wounded or blocking phase, sets the hit-reaction parameters and calls Die at zero. Attacks start
 * here by raising the Attack bool, but the player is hurt only when the weapon script calls Attack
 * while the attack clip is playing. Most animator bools raised here are cleared in Update once
 * their tagged state is entered.
 */
using UnityEngine;
using System.Collections;

public class TPSA_AI_ZombieBehaviour : MonoBehaviour
{  
    public enum Status { 
        Idle, 
        Following 
    };

    // Bool to check when the Zombie is die
    public bool IsDead;
    // Zombie transform reference
    public Transform SelfTransform;
    // Status of the Zombie (Idle or Following the target)
    public Status status;

    // Zombie initial life
    public float Life = 60f;
    
    // Zombie run speed in following mode
    public float RunSpeed = 3.5f;
    // Zombie walk speed in idle mode 
    public float WalkSpeed = 1f;
    // Distance for attack the player
    public float AttackDistance = 3f;
    // Gravity force on the rigidbody
    public float GravityForce = 70f;
    // Time Zombie stay idle after attack the target
    public float idleTimeAfterAttack = 10f;
    // Damage per hit
    public float Damage = 20f;

    /// <summary>
    /// Start reassigns this to the first AudioSource on this object or its children, replacing any
    /// Inspector value. Every zombie clip plays through it.
    /// </summary>
    public AudioSource Mounth; 
    public AudioClip HitAudio; 
    public AudioClip DieAudio; 
    public AudioClip AttackAudio; 
    public AudioClip ScreamAudio; 
        
    /// <summary>
    /// While idle, one random clip from this array plays at most once every 2.5 seconds. An empty
    /// array means no idle sounds.
    /// </summary>
    public AudioClip[] IdleAudio; 
        
    // AI rigidbody reference
    public Rigidbody AIRigidBody;
    // transform reference to the attack target (the player)
    public Transform AttackTarget;
    
    // Zombie current speed
    public float CurrentSpeed;
    
    // Script enemy eyes 
    private TPSA_AI_Eyes Eyes;
    // Script enemy ears
    private TPSA_AI_Ears Ears;
    
    // Bool activate if zombie see the target
    public bool SawOrHeardTarget;

    // Target position
    private Vector3 targetPosition;
    /// <summary>
    /// The agent turns the body itself, and StatusUpdate switches its position updates on and off
    /// depending on range and the wait after an attack.
    /// </summary>
    private NavMeshAgent agent;
    private Animator animator;

    // Animator hash tags 
    private static int AttackHashTag = Animator.StringToHash("Attack");	
    /// <summary>
    /// These hashes, with the Attack hash above, are compared with the tagHash of the current
    /// animator state, so the animator states must carry these tags.
    /// </summary>
    private static int ScreamHashTag = Animator.StringToHash("Scream");
    private static int HitHashTag = Animator.StringToHash("Hit");	
    private static int DieHashTag = Animator.StringToHash("Die");	
    /// <summary>
    /// Checked on layer 0, and only while isWounded is set.
    /// </summary>
    private static int WoundedHash = Animator.StringToHash("Wounded");

    // Colliders disabled on death
    public Collider[] Colliders;
    
    /// <summary>
    /// Seconds left before the zombie may attack again. Each attack sets it to idleTimeAfterAttack,
    /// and FixedUpdate counts it down. While it is above zero, the agent is halted whether or not
    /// the target is in range.
    /// </summary>
    private float idleAfterAttackTimeCounter;

    // Flag to alert when a hit on player occurs
    [HideInInspector]
    public bool hitPlayer; 

    [System.NonSerialized]
    public float lookWeight;
    /// <summary>
    /// Cleared at the start of every StatusUpdate and set again only when an eye ray hits the
    /// Player or goFindPlayer forces a lookup by tag, so null means no target was found this frame.
    /// </summary>
    [System.NonSerialized]
    public Transform targetInSight;

    [System.NonSerialized]
    public HeadLookController HeadLook;   
    
    /// <summary>
    /// Raised on the first frame of a hit reaction. The next check rolls a one-in-three chance to
    /// scream and then clears it.
    /// </summary>
    private bool checkScream; 
    
    /// <summary>
    /// Set once the scream state is reached. After that, no further random scream rolls happen.
    /// </summary>
    private bool screamed; 
    
    /// <summary>
    /// Counts damage calls taken while alive and not wounded. Only the first hit on an unaware
    /// zombie arms the scream-and-follow reaction.
    /// </summary>
    private int howManyDamages;
    
    /// <summary>
    /// Armed by the first hit when the target wasn't seen or heard. During the hit reaction it
    /// forces a scream and the chase, and it is cleared when the scream state plays.
    /// </summary>
    private bool activateScreamAndFollow;

    /// <summary>
    /// True only while the attack-tagged state is past 1% of its clip. Attack ignores weapon
    /// contacts otherwise.
    /// </summary>
    private bool isAttacking;
    
    /// <summary>
    /// Latched true when the target is seen or heard, or when a first hit forces the chase. Nothing
    /// in this class clears it, so from then on StatusUpdate looks up the player by tag every
    /// frame.
    /// </summary>
    private bool goFindPlayer;

    /// <summary>
    /// While set, damage, blocking, turning and moving to the target are all skipped. It is cleared
    /// when Recovered is seen in the wounded state.
    /// </summary>
    private bool isWounded; 
    
    /// <summary>
    /// Keeps the wounded phase to at most once per zombie.
    /// </summary>
    private bool wasWounded; 
    
    /// <summary>
    /// The Time.time after which the next idle sound may play. Because it starts at zero, the first
    /// idle frame plays a sound.
    /// </summary>
    private float idleAudioTime; 
    
    // Function to init all references from script
	void Start ()
    {
        SelfTransform = transform;

        AIRigidBody = gameObject.GetComponent<Rigidbody>();

        // Eyes and Ears must exist on this object or a child, because Update and TargetIsInSight
        // read them directly.
        Eyes = GetComponentInChildren<TPSA_AI_Eyes>();

        Ears = GetComponentInChildren<TPSA_AI_Ears>();

        Mounth = GetComponentInChildren<AudioSource>(); 
        
        // Initial target position
        targetPosition = transform.position;
        
        // Sets up components.
        agent = GetComponent<NavMeshAgent>();

        // The agent updates the rotation, but not the position;
        // this script decides when the agent moves.
        agent.updateRotation = true;
        agent.updatePosition = false;

        animator = GetComponent<Animator>();
        HeadLook = gameObject.GetComponent<HeadLookController>(); 
    }

    /// <summary>
    /// While Life is above zero, it refreshes locomotion and status first and then reads back the
    /// animator states those set. At zero or below, it lowers every action bool, turns off both
    /// sensors and lets the death state settle.
    /// </summary>
    void Update()
    {
        // Check if the zombie is alive
        if (Life > 0)
        {
            // Put some variations in walk and run animation
            SetupAgentLocomotion();

            // Recheck zombie status
            StatusUpdate();

            // Check Attack animation and if the player was hit
            if (currentStateInfoTag(0) == AttackHashTag)
            {
                float normalizedAttackTime = currentAnimationTime(0);

                // normalizedTime counts whole loops in its integer part, so above 0.01 means the
                // clip has played past its first 1%. Only then can a weapon contact count as a
                // hit.
                if (normalizedAttackTime > 0.01f)
                {
                    isAttacking = true; 
                }
                else
                {
                    isAttacking = false; 
                }
                
                // The attack clip plays only when HitAudio is assigned and the Attack bool is
                // still raised. Since the bool is lowered right after, it normally sounds once per
                // attack.
                if (HitAudio != null)
                {
                    if (animator.GetBool("Attack"))
                    {
                        Mounth.PlayOneShot(AttackAudio, 1f); 
                    }
                }
                
                animator.SetBool("Attack", false); 
            }
            else
            {
                // Leaving the attack state resets both flags, so a late weapon contact deals no
                // damage.
                hitPlayer = false; 
                isAttacking = false;
            }
            
            // Check the scream animation
            if (currentStateInfoTag(0) == ScreamHashTag)
            {                
                if (HitAudio != null)
                {
                    if (animator.GetBool("Scream"))
                    {
                        Mounth.PlayOneShot(ScreamAudio, 1f); 
                    }
                }
                
                animator.SetBool("Scream", false);
                // Marks the scream as done, so the random scream roll below never fires again.
                screamed = true;
                activateScreamAndFollow = false; 
            }

            // Check if was hitted and try scream behavior (follow player)
            if (currentStateInfoTag(2) == HitHashTag)
            {
                // Hit reactions live on animator layer 2. GetHit is still raised on the reaction's
                // first frame, which arms the random scream check and plays the hit sound.
                if (HitAudio != null)
                {
                    if (animator.GetBool("GetHit"))
                    {
                        checkScream = true;
                        
                        Mounth.PlayOneShot(HitAudio, 1f);
                    }
                }
                
                animator.SetBool("GetHit", false);

                // Activate scream and follow player when was hit 
                if (activateScreamAndFollow)
                {
                    // The first hit on an unaware zombie skips the random roll. It screams,
                    // switches to Following and latches goFindPlayer, so the next StatusUpdate
                    // looks up the player by tag.
                    checkScream = false;
                    
                    animator.SetBool("Scream", true);

                    SawOrHeardTarget = true;

                    status = Status.Following;

                    goFindPlayer = true;
                }
            }
            
            // some zombies can be wounded and change the behaviour when the life is low
            if (isWounded && currentStateInfoTag(0) == WoundedHash)
            {
                // Check if the Zombie was wounded, this mode can be used to change walk speed or attack behaviour
                if (animator.GetBool("Wounded") == true)
                {
                    animator.SetBool("Wounded", false);
                }
                
                // Back to normal behaviour
                if (animator.GetBool("Recovered") == true)
                {
                    // WaitRecoverTime raises Recovered 15 seconds after the zombie is wounded.
                    // Clearing isWounded lets damage, blocking and movement resume.
                    isWounded = false; 
                }
            }
            
            if (screamed == false)
            {
                if (checkScream == true)
                {
                    int randomMoan = Random.Range(0, 9);
                    // Random.Range with ints excludes its upper bound, so the values run 0 to 8.
                    // Three of the nine values win, which gives a one-in-three chance per hit
                    // reaction.
                    if (randomMoan == 0 || randomMoan == 4 || randomMoan == 8)
                    {
                        animator.SetBool("Scream", true);
                    }
                    
                    checkScream = false; 
                }
            } 
        }
        else
        {
            // Back to normal animations cyles
            if (animator.GetBool("Block") == true)
            {
                // Every action bool is lowered so no attack, hit, scream, block or wounded
                // transition can start once Life is zero.
                animator.SetBool("Block", false);
            }
            
            if (animator.GetBool("Wounded") == true)
            {
                animator.SetBool("Wounded", false);
            }
            
            if (animator.GetBool("GetHit") == true)
            {
                animator.SetBool("GetHit", false);
            }
            
            if (animator.GetBool("Scream") == true)
            {
                animator.SetBool("Scream", false);
            }

            if (animator.GetBool("Attack") == true)
            {
                animator.SetBool("Attack", false);
            }

            // Disable Eyes AI 
            Eyes.Active = false;
            // Both sensors have their Active flag cleared on every frame after death.
            Ears.Active = false; 
            
            // Die animation
            if (currentStateInfoTag(0) == DieHashTag)
            {
                if (animator.GetBool("Die") == true)
                {
                    // Die is lowered once the death state is reached, so the transition is taken
                    // only once.
                    animator.SetBool("Die", false);
                }
            }
        }
    }

    // This function check idle behaviours and "gravity force"
    void FixedUpdate()
    {
        // Check when zombie needs stay idle after attack 
        if (idleAfterAttackTimeCounter > 0f)
        {
            // Counted in fixed time, so the default 10 seconds of idleTimeAfterAttack lasts 10
            // seconds of game time at any frame rate.
            idleAfterAttackTimeCounter -= (Time.fixedDeltaTime);
        }

        // Call apply gravity function
        ApplyGravity();
    }

    // This function controls the animation velocity 
    // so we can have a consistent goal only using one set of animations
    void SetupAgentLocomotion()
    {
        // When the agent has a path and is within stoppingDistance, the Speed parameter eases to
        // zero over a slow 1.1 s damp. Otherwise it follows desiredVelocity with a quick 0.2 s
        // damp.
        if (AgentDone())
        {
            CurrentSpeed = 0f;
            
            animator.SetFloat("Speed", CurrentSpeed, 1.1f, Time.deltaTime);
        }
        else
        {
            CurrentSpeed = agent.desiredVelocity.magnitude;

            // Smooth movement 
            animator.SetFloat("Speed", CurrentSpeed, 0.2f, Time.deltaTime);
        }
    }

    // Animator current tag state
    int currentStateInfoTag(int layer)
    {
        // tagHash is matched against the StringToHash values above. Layer 0 carries the attack,
        // scream, wounded and die tags, and layer 2 carries the hit reaction.
        return animator.GetCurrentAnimatorStateInfo(layer).tagHash;
    }
    
    // Animator current normalized animation time
    float currentAnimationTime(int layer)
    {
        return animator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
    }
    
    bool AgentDone()
    {
        // remainingDistance may not describe a path that is still being computed, so pathPending
        // is checked first.
        return !agent.pathPending && AgentStopping();
    }

    bool AgentStopping()
    {
        return agent.remainingDistance <= agent.stoppingDistance;
    }

    /// <summary>
    /// Each frame it counts eye rays on the Player, applies the goFindPlayer chase override,
    /// updates the seen-or-heard state and then acts on status. Within AttackDistance the zombie
    /// turns, attacks when facing the target with the cooldown over, or waits. Beyond that range it
    /// chases once the cooldown is over. Last, any attack or scream state, or the die state while
    /// Idle, zeroes the speed.
    /// </summary>
    void StatusUpdate()
    {
        int hitsInPerson = 0;

        // clear the targetInSight
        targetInSight = null;
        
        // Raises the hits counter if the player is in sight
        if (Eyes != null && Eyes.frontHits.Count > 0) 
        {
            foreach (RaycastHit hit in Eyes.frontHits) 
            {
                if (hit.collider && hit.collider.tag == "Player") 
                {
                    // Several rays can hit the player in one frame, and the last one sets
                    // targetInSight and targetPosition.
                    hitsInPerson++;
                    targetInSight = hit.transform;
                    targetPosition = targetInSight.position;
                }
            }
        }

        // Deactivate the eyes when following
        if (SawOrHeardTarget == true)
        {
            // Once the target is known, the eyes' Active flag is cleared. Tracking then continues
            // through goFindPlayer and the tag lookup below.
            if (Eyes.Active == true)
            {
                Eyes.Active = false;
            }
        }

        // Refresh the target when zombie was hitted or the player gets close to the enemy radius (so Zombies don't need see after a hit) 
        if (goFindPlayer == true)
        {
            agent.speed = RunSpeed;

            SawOrHeardTarget = true;

            // Needs an object tagged Player in the scene. Without one, the lookup returns null and
            // reading .transform throws.
            targetInSight = GameObject.FindGameObjectWithTag("Player").transform;

            targetPosition = targetInSight.position;

            status = Status.Following;
        }
        
        // Called for its side effects on targetPosition, goFindPlayer and SawOrHeardTarget.
        TargetIsInSight(hitsInPerson);
        
        // Check for Idle status
        if (status == Status.Idle)
        {
            // Set the walk speed to Idle status
            agent.speed = WalkSpeed;

            // Idle body sounds
            if (IdleAudio.Length > 0 && idleAudioTime < Time.time)
            {
                idleAudioTime = Time.time + 2.5f; 
                
                Mounth.PlayOneShot(IdleAudio[Random.Range(0, IdleAudio.Length)]); 
            }
        }
        // Check for Follow status
        else if (status == Status.Following)
        {
            // Set the run speed to Follow status
            agent.speed = RunSpeed;

            // Get distance between target and zombie
            float distance = Vector3.Distance(targetPosition, SelfTransform.position);

            // Calculate direction to check if zombie is aproximated to the player and can attack with a good anggle
            float forwardZombie = Vector3.Dot(SelfTransform.forward, (targetPosition - SelfTransform.position).normalized);

            // Check if target is within attack distance
            if (distance <= AttackDistance)
            {
                // Check if is in a good angle before attack
                if (isWounded == false)
                {
                    // Turning is skipped while wounded, so a wounded zombie in range keeps its old
                    // facing.
                    RotateTowards();
                }

                // Check zombie close to a good angle and that zombie can attack again
                if (forwardZombie > 0.9f && idleAfterAttackTimeCounter <= 0f)
                {
                    // Back to normal cycles after attack and set attack animation
                    if (animator.GetBool("Block") == true)
                    {
                        animator.SetBool("Block", false);
                    }

                    // A dot product above 0.9 means the target is within about 26 degrees of
                    // straight ahead, since cos 26° ≈ 0.9.
                    animator.SetBool("Attack", true);

                    // Change status to idle after attack
                    status = Status.Idle; 
                    // If goFindPlayer is latched, the next StatusUpdate sets Following again, and
                    // the cooldown then keeps the agent halted until it runs out.
                    idleAfterAttackTimeCounter = idleTimeAfterAttack;
                }
                else
                {
                    // Check if player is visible
                    if (SawOrHeardTarget == true)
                    {
                        // If in wait after attack, stop navigation for a while and make zombie look at player direction
                        if (idleAfterAttackTimeCounter > 0f)
                        {
                            // Stop navigation
                            agent.updateRotation = false;
                            agent.updatePosition = false;
                            agent.speed = 0f;
                            // Stopping the path and turning off position and rotation updates
                            // keeps the agent from moving or turning the body during the wait.
                            agent.Stop();

                            // Make zombie forget the current velocity
                            SpeedDown();
                        }
                        else
                        {
                            // Follow the target
                            agent.updateRotation = true;
                            agent.updatePosition = true;

                            // Inside attack range the zombie closes in at walking pace. Outside
                            // it, the chase below uses RunSpeed.
                            agent.speed = WalkSpeed;

                            if (isWounded == false)
                            {
                                MoveToTarget();
                            }
                        }
                    }
                }
            }
            else
            {
                // Check if is a wait by attack 
                if (idleAfterAttackTimeCounter <= 0f)
                {
                    // Check if player is visible
                    if (SawOrHeardTarget == true)
                    {
                        // Follow the target using the NavMesh by calculating a destination point
                        agent.updateRotation = true;
                        agent.updatePosition = true;

                        agent.speed = RunSpeed;

                        if (isWounded == false)
                        {
                            MoveToTarget();
                        }
                    }
                }
                else
                {
                    // If was a wait, stop navigation for a while and make zombie look at player direction
                    agent.updateRotation = false;
                    agent.updatePosition = false;
                    agent.speed = 0f;
                    agent.Stop();

                    // Make zombie forget the current walk speed
                    SpeedDown();
                }
            }
        }

        // Make sure the zombie is stopped if it has attacked or screamed, or is dead while idle
        if (currentStateInfoTag(0) == AttackHashTag || currentStateInfoTag(0) == ScreamHashTag || (currentStateInfoTag(0) == DieHashTag && status == Status.Idle)) 
        {
            // Runs after all the branches, so it overrides any speed set above. The zombie stands
            // still for the whole attack and scream states, and during death while Idle.
            agent.speed = 0f;
            CurrentSpeed = 0f;
        }
    }

    /// <summary>
    /// Eases CurrentSpeed toward zero by a frame-rate-scaled fraction. At 60 fps the factor is
    /// about 0.0167 × 0.5 ≈ 0.0083, so each frame removes under 1% of the remaining speed.
    /// </summary>
    void SpeedDown()
    {
        // Decrease the zombie velocity
        CurrentSpeed = Mathf.Lerp(CurrentSpeed, 0f, Time.deltaTime * 0.5f);
    }
    
    // Target found check
    bool TargetIsInSight(int hitsInPerson)
    {
        // Once the chase is latched, sight and hearing are not checked and SawOrHeardTarget is not
        // cleared here.
        if (goFindPlayer == true)
        {
            return true;
        }
        
        // Either sense latches goFindPlayer. When both are active, sight decides the remembered
        // position.
        if (hitsInPerson > 0 || Ears.HearSteps == true)
        {
            // Store the last player position 
            if (hitsInPerson > 0)
            {
                targetPosition = targetInSight.position;
            }
            else if (Ears.HearSteps == true)
            {
                // The ears' trigger reports the player's last position while the player is inside
                // it.
                targetPosition = Ears.SoundSourcePosition;
            }
            
            goFindPlayer = true; 
            return true;
        }
        else
        {
            if (status == Status.Following)
            {
                // Losing both sight and hearing while following clears only SawOrHeardTarget, and
                // status stays Following.
                SawOrHeardTarget = false;
            }

            return false;
        }
    }

    // Set the AI target destination
    void MoveToTarget()
    {
        // The destination is AttackTarget's current position, not targetPosition. With no
        // AttackTarget assigned, nothing is set and the agent keeps its previous path.
        if (AttackTarget != null)
        {
            agent.SetDestination(AttackTarget.position);
            agent.Resume();
        }
    }

    // Apply more gravity force when the Zombie is walking
    void ApplyGravity()
    {
        // Dead zombies get no extra force, and Die also makes their rigidbody kinematic.
        if (IsDead == true)
        {
            return;
        }

        // Check if zombie is walking for apply gravity force
        if (CurrentSpeed > 0f)
        {
            Vector3 force = new Vector3(0, -1f, 0);
            // Applied on every fixed step while CurrentSpeed is above zero, as a continuous
            // downward force of GravityForce (70 by default) on top of normal gravity.
            AIRigidBody.AddForce(force * GravityForce);
        }
    }
    
    // Rotate the Zombie to the target position
    void RotateTowards()
    {
        Vector3 direction = (targetPosition - SelfTransform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        // Each frame closes about 2 × deltaTime of the remaining angle, so the turn slows as it
        // nears the target. At 60 fps that is about 3.3% per frame.
        SelfTransform.rotation = Quaternion.Slerp(SelfTransform.rotation, lookRotation, Time.deltaTime * 2f);
    }

    // Damage the player when the attack is valid (collided on any player's part)
    public void Attack(GameObject player)
    {
        // Check if the weapon is colliding with the player during the attack animation
        if (isAttacking == false)
        {
            // Weapon contacts outside the active part of the attack state are ignored.
            return; 
        }
        
        TPSA_PlayerController pController = player.GetComponent<TPSA_PlayerController>();

        if (pController != null)
        { 
            // Damage enemy structure
            TPSA_Damage damage = new TPSA_Damage();
            // empty hit because for attack from enemies we don't use any (others like the guns are using for example)
            damage.hit = new RaycastHit();
            damage.collider = player.GetComponent<Collider>();
            // The ray starts at the zombie and points along its forward axis, which gives the
            // receiver a hit direction.
            damage.ray = new Ray(SelfTransform.position, SelfTransform.forward);
            damage.Damage = Damage;
            damage.Power = 0f;
            
            // Send message to the player
            pController.SendMessageUpwards("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);
            
            // Alert to the behaviour script so the weapon knows that he damaged the player 
            hitPlayer = true; 
        }
        
        pController = null;
    }
    
    /// <summary>
    /// Toggles blocking. A living, unwounded zombie that has seen or heard the target and isn't
    /// blocking raises Block and starts a 10 second timer to lower it. A call while already
    /// blocking lowers Block at once.
    /// </summary>
    public void ProtectHead()
    {
        // Head protection
        if (animator.GetBool("Block") == false && SawOrHeardTarget == true && IsDead == false && isWounded == false)
        {
            animator.SetBool("Block", true);
            StartCoroutine(WaitProjectHead());
        }
        else if (animator.GetBool("Block") == true)
        {
            animator.SetBool("Block", false);
        }
    }

    // Damage Receiver 
    public void ReceiveDamage(TPSA_Damage dmg)
    {
        // Dead or wounded zombies ignore damage
        if (IsDead == true || isWounded == true)
        {
            // Damage is dropped entirely during the 15 second wounded phase, so ReceiveDamage
            // cannot kill a wounded zombie.
            return; 
        }
                
        if (Life > 0)
        {
            howManyDamages += 1;

            // Metal colliders don't take damage
            if (dmg.collider != null)
            {
                // Only hits that carry a collider can lower Life. A collider tagged Metal takes no
                // Life, but the reactions below still run.
                if (dmg.collider.tag != "Metal" && isWounded == false)
                {
                    Life -= dmg.Damage;
                } 
            }
            
            if (wasWounded == false)
            {
                // With the default Life of 60 this holds on the first hit (60 − 20 = 40 ≤ 100), so
                // the first damage starts the wounded phase. Blocking happens only for zombies
                // given more than 100 Life.
                if (Life <= 100)
                {
                    animator.SetBool("Wounded", true);
                    animator.SetBool("Recovered", false);
                    wasWounded = true;
                    isWounded = true; 
                    StartCoroutine(WaitRecoverTime());
                }
                else
                {
                    ProtectHead(); 
                }
            }
            
            // Builds the hit-reaction direction. It takes the reversed shot direction in the
            // zombie's local space, adds a random offset up to 0.2 long, flattens it onto the
            // ground plane and normalizes it.
            Vector3 dir = -dmg.ray.direction;

            dir = SelfTransform.InverseTransformDirection(dir);

            dir += Random.insideUnitSphere * 0.2f;
            dir.y = 0f;
            dir = dir.normalized;

            // Local z (forward/back) drives Hit_x and local x (sideways) drives Hit_y. A shot from
            // straight ahead travels along −forward, so dir ≈ (0,0,1), Hit_x ≈ 1 and Hit_y ≈ 0.
            float X_Force = dir.z;
            float Y_Force = dir.x;

            // Set get hit animations
            animator.SetFloat("Hit_y", Y_Force);
            animator.SetFloat("Hit_x", X_Force);

            animator.SetBool("GetHit", true);
            
            // Only the very first damage, and only when the zombie hadn't noticed the target, arms
            // the forced scream-and-follow.
            if (howManyDamages == 1 && SawOrHeardTarget == false)
            {
                activateScreamAndFollow = true; 
            }

            // Check if is the last damage on zombie and make him die
            if (Life <= 0f)
            {
                // GetHit, raised just above, is lowered again, so on the killing blow only the Die
                // bool stays raised.
                animator.SetBool("GetHit", false);
                Die();
            }
        }
        else
        {
            // Reached only when Life was already zero or below but the zombie wasn't marked dead
            // yet. Die ignores repeat calls.
            animator.SetBool("GetHit", false);
            Die();
        }
    }
    
    IEnumerator WaitRecoverTime()
    {
        // The wounded phase always lasts 15 seconds.
        yield return new WaitForSeconds(15);
        
        animator.SetBool("Recovered", true);
    }
    
    IEnumerator WaitProjectHead()
    {
        // Each block started by ProtectHead runs its own 10 second timer, and any timer still
        // running lowers Block when it ends.
        yield return new WaitForSeconds(10);
             
        animator.SetBool("Block", false);
    }
    
    // Start zombie death proccess
    public void Die()
    {
        // IsDead makes death run once, and later calls, including ones from ReceiveDamage, do
        // nothing.
        if (IsDead == false)
        {
            // Back to normal cycles 
            if (animator.GetBool("Block") == true)
            {
                animator.SetBool("Block", false);
            }
            
            if (animator.GetBool("Wounded") == true)
            {
                animator.SetBool("Wounded", false);
            }
            
            // Stop navigation 
            agent.Stop();

            IsDead = true;

            // Disable rigidbody and set death animation
            GetComponent<Rigidbody>().isKinematic = true;
            animator.SetBool("Die", true);

            if (Colliders.Length > 0)
            {
                foreach (Collider col in Colliders)
                {
                    // With these colliders disabled, the corpse no longer produces contacts
                    // through them.
                    col.enabled = false;
                }
            }
            
            // The death sound, like the other clips, plays only when HitAudio is assigned.
            if (HitAudio != null)
            {
                Mounth.PlayOneShot(DieAudio, 1f); 
            }

            // Destroy zombie object after some time
            Destroy(gameObject, 13f);
        }
    }
}
