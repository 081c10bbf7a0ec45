/*
 * Handles the sniper rifle's trigger. Fire alerts each object tagged EnemySoldier and plays the
 * shoot animation. When the fire timer allows, FireOneShot casts a ray through the centre of
 * PlayerCamera and acts on the tag of the collider it hits. Head shots stop the enemy and launch a
 * visible bullet that Update moves toward the stored hit point in slow motion. Tower soldiers lose
 * health and may get a random kill camera, body shots play a death or suicide blast, and plain
 * surfaces get bullet holes. Results reach GameControllerlevel1 through static Constants such as
 * EndPointCheck and isGameSlow.
 */
using UnityEngine;
using System.Collections;

public class GunFireScriptSniper : MonoBehaviour 
{
	public SniperGunAnimations Anim;
	/// <summary>
	/// Holds the result of the last raycast. Update keeps reading hit.point to steer the bullet, so
	/// the value must last beyond FireOneShot.
	/// </summary>
	private RaycastHit hit;
	public float Reload;
	public GameObject BloodSplatter;

	public GameObject prefab_timer;
	private Timer SniperFireTimer;
	public GameObject HolesPrefab;
	public GameObject HolesPrefab1;
    public bool zoomOut;
    public int RandomHeadShotNumber;
    GameObject[] enemiesList;
    GameObject[] enemiesList1;
    public GameObject ZoomView;
    public float power = 100.0f;
    float Radius = 5.0f;
	Vector3 explosionPos;
    /// <summary>
    /// Bullet speed in world units per second of scaled time. Under the 0.3 time scale set on a
    /// head shot, this is 18 units per real second.
    /// </summary>
    float speed = 60f;

	public  GameObject Spawner;
	public  GameObject Bullet_prefab;
	GameObject Bullet;

    /// <summary>
    /// Set on a head shot. While it is true, Update moves the spawned Bullet toward the hit point
    /// each frame.
    /// </summary>
    public bool check;
	public GameObject playButtons;
	public GameObject gameZoomImage;
    public Camera PlayerCamera;
    public GameObject SalesMan;
	GameObject Prisoner;
    public GameObject PauseBtn;

	// Use this for initialization
	void Start () 
	{
		// SniperFireTimer gets a 1 second duration, and Fire only shoots when its Toggle returns
		// true.
		Reload = Constants.SniperGunReload;
		SniperFireTimer = CreateTimer(1.0f);
		SniperFireTimer.StartTimer ();
	}
	
	// Update is called once per frame
	void Update () {
        if (check)
        {
            Bullet.transform.position = Vector3.MoveTowards(Bullet.transform.position, hit.point, Time.deltaTime * speed);
        }



	}

	/// <summary>
	/// After 1 second of scaled time, cross-fades to the bolt animation over 0.1 seconds.
	/// </summary>
	IEnumerator ReloadGun ()
	{
						yield return new WaitForSeconds (1.0f);
						animation.CrossFade (Anim.Bolt.name, 0.1f);

				}



	/// <summary>
	/// The shot sound plays at once and the reload sound 1 second later, whatever the ray hits.
	/// </summary>
	public void FireOneShot()
	{        
			GameObject.Find ("SoundManager").SendMessage ("Play_SniperGun_Sound");

		
		StartCoroutine (PlayReloadSound ());
	
	

		
		
		// Screen.width / 2 is integer division before it becomes a float, so a 1281 pixel wide
		// screen gives 640.
		float screenCenterX = Screen.width /2;
		float screenCenterY = Screen.height /2;

		Ray ray = PlayerCamera.ScreenPointToRay (new Vector3 (screenCenterX, screenCenterY, 0));
		Debug.DrawRay (ray.origin, ray.direction * 1000, Color.yellow);

		// The raycast has no distance limit, so the first collider anywhere along the ray counts.
		if (Physics.Raycast (ray, out hit)) 
		{

                        // On a head shot, whichever enemy script the parent has is marked
                        // destroyed, and its iTween or hoMove movement is stopped.
                        if (hit.collider.tag == "EnemySoldierHead")
            {
				if(hit.collider.GetComponentInParent<CivilFighterEnemyScript>()!=null )
				{
					hit.collider.GetComponentInParent<CivilFighterEnemyScript>().isDestroyed=true;
				}
				if(hit.collider.GetComponentInParent<EnemyMovementScript>()!=null)
				{
					hit.collider.GetComponentInParent<EnemyMovementScript>().isDestroyed=true;
				}
				if(hit.collider.GetComponentInParent<EnemyMovementScript>()!=null)
				{
					iTween.Stop(hit.collider.GetComponentInParent<EnemyMovementScript>().gameObject);
				}

                if (hit.collider.GetComponentInParent<hoMove>() != null)
                {
                    hit.collider.GetComponentInParent<hoMove>().Stop();
                }


                // Vehicle soldiers also stop their jeep through WheelStop.
                if (hit.collider.GetComponentInParent<CivilFighterEnemyScript>() != null && hit.collider.GetComponentInParent<CivilFighterEnemyScript>().isVehicleSoldier)
                {
                    hit.collider.GetComponentInParent<hoMove>().Stop();
                    hit.collider.GetComponentInParent<WheelStop>().JeepStop = true;
                }



                // The bullet starts at Spawner and is flown by Update. Time slows to 0.3, and the
                // controls are hidden while it travels.
                Bullet = (GameObject)Instantiate(Bullet_prefab,this.Spawner.transform.position, this.Spawner.transform.rotation);
                Time.timeScale = 0.3f;

                check = true;

                playButtons.SetActive(false);
				PauseBtn.SetActive(false);
                gameZoomImage.SetActive(false);
				


			} 
            else if(Constants.isLevel6)
			{
				GameObject.Find("EnemySoldier").GetComponent<Animation>().Play("Shot_Rifle");
				Invoke("CivilianDeath",1.0f);
			}

            // This starts a separate chain of tag tests that runs after the head-shot test.
            if (hit.collider.tag == "EnemySoldierTowersHead")
            {
                explosionPos = hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().gameObject.transform.position;

               
                GameObject splatter = (GameObject)Instantiate(BloodSplatter, hit.point, transform.rotation);
                Destroy(splatter, 0.3f);   

       
            
                // Each hit removes PlayerBulletFactorSniperGun health. The isDestroyed check makes
                // sure the death steps run only once, even when a soldier already at zero is hit
                // again.
                hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SoldierHealth -=Constants.PlayerBulletFactorSniperGun;
                     if(hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SoldierHealth <=0 && !hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().isDestroyed)
                    {

                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().isDestroyed = true;
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().HitBullet = true;
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().MoveCompleted = false;
                        
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SendMessage("InitailaizeDeath");
						ZoomView.SetActive(false);
                    // Random.Range with ints excludes the upper bound, so this picks camera 0, 1
                    // or 2 with equal odds.
                    int randomCivilFighterCamera = Random.Range(0, 3);
                    if (randomCivilFighterCamera == 0)
                    {
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().CivilFighterCamera.gameObject.SetActive(true);
                    }
                    else if (randomCivilFighterCamera == 1)
                    {
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().CivilFighterCamera1.gameObject.SetActive(true);
                    }
                    else if (randomCivilFighterCamera == 2)
                    {
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().CivilFighterCamera2.gameObject.SetActive(true);
                    }

                    Time.timeScale = 0.3f;
                    Constants.isGameSlow = true;

                    // TimeReset waits 1 second of scaled time. At a time scale of 0.3 that is
                    // about 3.3 real seconds before normal speed and the zoom view come back.
                    StartCoroutine(TimeReset());
                    Destroy(hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().gameObject, 1.0f);
                }
                        
                   
               

            }

            else if (hit.collider.tag == "EnemySoldierTowers")
            {
                
                GameObject splatter = (GameObject)Instantiate(BloodSplatter, hit.point, transform.rotation);
                Destroy(splatter, 0.3f);

                Debug.Log("In colliding Enemy Soldier Body M9");
                hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SoldierHealth -= Constants.PlayerBulletFactorSniperGun;
                // A body hit does the same damage as a head hit, but a kill gets no kill camera or
                // slow motion, and the soldier is removed 5 seconds later.
                if(hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SoldierHealth <=0 && !hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().isDestroyed)
                    {
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().isDestroyed = true;
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().HitBullet = true;
                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().MoveCompleted = false;

                        hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().SendMessage("InitailaizeDeath");
                        Destroy(hit.collider.gameObject.GetComponentInParent<EnemySoldierTowers>().gameObject, 5f);
                    }

            }

            else if (hit.collider.tag == "EnemySoldierBody")
            {

                // SuicideCheckNew is set by the level 10 setup in GameControllerlevel1. There a
                // body shot sets off the bomber's blast instead of the normal death.
                if(Constants.SuicideCheckNew == false)
                {
                    playButtons.SetActive(false);
                    PauseBtn.SetActive(false);
                    if (hit.collider.gameObject.GetComponentInParent<EnemyMovementScript>() != null)
                    {
                        hit.collider.gameObject.GetComponentInParent<EnemyMovementScript>().isDestroyed = true;
                        iTween.Stop(hit.collider.GetComponentInParent<EnemyMovementScript>().gameObject);
                    }
                    if (hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript>() != null)
                    {

                        hit.collider.gameObject.GetComponentInParent<CivilFighterEnemyScript>().isDestroyed = true;
                        iTween.Stop(hit.collider.GetComponentInParent<CivilFighterEnemyScript>().gameObject);

                        if (hit.collider.GetComponentInParent<CivilFighterEnemyScript>().isVehicleSoldier)
                        {

                            hit.collider.GetComponentInParent<hoMove>().Stop();
                            hit.collider.GetComponentInParent<WheelStop>().JeepStop = true;
                        }

                    }

                    GameObject splatter = (GameObject)Instantiate(BloodSplatter, hit.point, transform.rotation);
                    Destroy(splatter, 0.3f);

                    hit.collider.gameObject.GetComponentInParent<EnemySoldierScript>().playDeathAnim();
                    // The play buttons hidden above come back 2.5 seconds later through
                    // playButttonsActive.
                    Invoke("playButttonsActive",2.5f);
                }
                else
                {
                    hit.collider.gameObject.GetComponentInParent<SuicideAttack>().SuicideBlast();
                }

            }

			else if(hit.collider.tag =="Untagged")
			{         
				
				
					// Both hole decals are placed at the hit point and removed after 3 seconds.
					GameObject bulletHole = (GameObject)Instantiate(HolesPrefab, hit.point, transform.rotation);
					GameObject bulletHole1 = (GameObject)Instantiate(HolesPrefab1, hit.point, transform.rotation);
					Destroy(bulletHole,3f);
					Destroy(bulletHole1,3f);

			}


		}
	}


	public void Fire()
	{
		// On level 5, the first shot starts the prisoner running along its path.
		Prisoner = GameObject.FindGameObjectWithTag ("Prisoner");

		if (Constants.levelid==5)
		{
			Debug.Log ("Prisonerloop");
			Prisoner.GetComponent<hoMove>().enabled=true;
			Prisoner.animation.Play("Run");
		}


		GameObject.Find("Player").GetComponent<MouseLooking>().Stun(10.0f);

        //for enemies

        enemiesList = GameObject.FindGameObjectsWithTag("EnemySoldier");
        // Every tagged enemy starts firing. Path movement is stopped on every level except 10.
        foreach (GameObject e in enemiesList)
        {
            if (e.GetComponent<EnemyMovementScript>() != null && e.GetComponent<EnemyMovementScript>().isStartFiring == false)
            {
                e.GetComponent<EnemyMovementScript>().isStartFiring = true;
            }
            if (Constants.levelid != 10 && e.GetComponent<hoMove>() != null)
            {
                Debug.Log("Homove Stop");
                e.GetComponent<hoMove>().Stop();
            }

            if (e.GetComponent<CivilFighterEnemyScript>() != null && e.GetComponent<CivilFighterEnemyScript>().isStartFiring == false)
            {
                e.GetComponent<CivilFighterEnemyScript>().isStartFiring = true;
            }

            
        }
		GameObject.Find("Player").GetComponent<MouseLooking>().Stun(5.0f);


		
		// The shoot animation plays on every call, even when the timer below blocks the actual
		// shot.
		animation.CrossFade(Anim.Shoot.name, 0.1f);

		if(SniperFireTimer.Toggle()==true)
		{
            FireOneShot();
		    StartCoroutine(ReloadGun());
		}
	}

	private Timer CreateTimer(float delay_)
	{
		GameObject newGameObject = (GameObject)Instantiate (prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = newGameObject.GetComponent<Timer> ();
		timer.SetTimeDuration (delay_);
		return timer;
	}

	IEnumerator PlayZoomAnimation()
	{
		yield return new WaitForSeconds(1.0f);
		zoomOut = false;
	}

    IEnumerator ResetItween()
    {
        yield return new WaitForSeconds(1.0f);
        iTween.Resume();
    }

    IEnumerator TimeReset()
    {
        yield return new WaitForSeconds(1.0f);
        Time.timeScale = 1.0f;
        Constants.isGameSlow = false;
        ZoomView.SetActive(true);
    }

	/// <summary>
	/// Spawns the salesman ragdoll, then raises EndPointCheck half a second later through GameOver.
	/// </summary>
	void CivilianDeath()
	{
		SalesMan.GetComponent<RagdollInstantiate> ().InstantiateRagdoll ();
		Invoke ("GameOver" , 0.5f);
	}

	/// <summary>
	/// Only sets EndPointCheck; the controller's Update then runs its own GameOver.
	/// </summary>
	void GameOver()
	{
		Constants.EndPointCheck = true;
	}

	void playButttonsActive()
	{
		playButtons.SetActive (true);
	}

	IEnumerator PlayReloadSound()
	{
						yield return new WaitForSeconds(1.0f);
						
				
							GameObject.Find ("SoundManager").SendMessage ("Play_Reload_Sound");
	

			
			}

	/// <summary>
	/// Serializable so the three clips can be assigned in the Inspector. Bolt is used in ReloadGun
	/// and Shoot in Fire.
	/// </summary>
	[System.Serializable]
	public class SniperGunAnimations
	{
		public AnimationClip Bolt;
		public AnimationClip Idle;
		public AnimationClip Shoot;
	}


}
