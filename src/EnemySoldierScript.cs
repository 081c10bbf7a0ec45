/*
 * Plays an enemy's death: it hides any civil fighter muzzle flash, cross-fades to the death clip
 * and enables one of two kill cameras. After 2.5 seconds it disables that camera, destroys the
 * enemy, shows the sniper gun's buttons and zoom image, and counts the kill.
 */
using UnityEngine;

public class EnemySoldierScript : MonoBehaviour {
	[System.Serializable]
	public class EnemyAnimation{
		public AnimationClip Death;
		public AnimationClip Shoot;
		public AnimationClip Run;
	}
	public EnemyAnimation Anim;
	public GameObject[] Cameras;
	int index;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playDeathAnim(){
		if (gameObject.GetComponent<CivilFighterEnemyScript>() != null) {
			gameObject.GetComponent<CivilFighterEnemyScript>().MuzzleFlash.SetActive(false);
		}
		animation.CrossFade (Anim.Death.name, 0.1f);
		// The integer Random.Range excludes its upper bound, so index is 0 or 1, and level 1
		// always uses camera 1.
		index = Random.Range (0, 2);
		if(Constants.levelid == 1){
			index =1;
	    }
		Cameras [index].gameObject.SetActive (true);
		Invoke("Normal_time",2.5f);
	}
	void Normal_time(){
		Time.timeScale = 1;
		Cameras [index].gameObject.SetActive (false);
		Destroy (gameObject);
		GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>().playButtons.SetActive(true);
		GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>().PauseBtn.SetActive(true);
		GameObject.Find("SniperGun").GetComponent<GunFireScriptSniper>().gameZoomImage.SetActive(true);
		Constants.NoOfEnemiesDestroyed ++;
		
		
	}
}
