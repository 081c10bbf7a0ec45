/*
 * Triggers a blast: it spawns a detonator effect for two seconds, starts camera shake, hides the
 * bomber and the listed cars, and ragdolls each listed person. 1.9 seconds later it stops the
 * shake and sets the suicide flag.
 */
using UnityEngine;

public class SuicideAttack : MonoBehaviour {
	public GameObject Detonator_Prefab;
	public GameObject[] Peoples;
	public GameObject[] Cars;
	private float shakeAmount ;
	
	void Start(){
	}
	
	void Update () {
	
	}
	public void SuicideBlast(){
		GameObject spawn_object = (GameObject)Instantiate(Detonator_Prefab, gameObject.transform.position, gameObject.transform.rotation);
		Destroy(spawn_object, 2f);
		Constants.ShakeTime = true;
		gameObject.SetActive(false);
		Invoke("GameOver",1.9f);
		for (int i = 0; i < Peoples.Length; i++) {
			Peoples[i].GetComponent<RagdollInstantiate>().InstantiateRagdoll();
		}
		for (int i = 0; i < Cars.Length; i++) {
			Cars[i].SetActive(false);
		}
	}
	void GameOver(){
		Constants.ShakeTime = false;
		Constants.SuicideCheck = true;
	}
}
