/*
 * Handles a bullet striking an enemy head: it resets time scale, spawns a blood splash at the head
 * that lasts 0.3 seconds, starts that enemy's death sequence, clears the sniper gun's check flag
 * and destroys the bullethead ancestor, so the whole projectile is removed and not just this
 * collider.
 */
using UnityEngine;

public class BulletHit : MonoBehaviour {
	public GameObject bloodSplash;
	public GameObject playButton;
	public GameObject Head ;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision hit) {
		if (hit.gameObject.tag == "EnemySoldierHead")
		{
			Time.timeScale = 1;
			 
			Head = hit.collider.transform.gameObject;
			GameObject spawn_object = (GameObject)Instantiate(bloodSplash, hit.gameObject.transform.position, Quaternion.identity);
			Destroy(spawn_object, 0.3f);

			hit.gameObject.GetComponentInParent<EnemySoldierScript>().playDeathAnim();
			GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>().check = false;
			Destroy(gameObject.GetComponentInParent<bullethead>().gameObject);
		}
		
	}
}
