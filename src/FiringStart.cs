/*
 * Three seconds after EnemyStartFiring is called, hides the prisoner camera and lets the next
 * EnemySoldier2 soldier, chosen by the shared nextFiringSoldierIndex, start firing, then advances
 * that index.
 */
using UnityEngine;
using System.Collections;

public class FiringStart : MonoBehaviour {
	GameObject[] enemyList2; 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void EnemyStartFiring(){
		StartCoroutine( StartFiring());
	}

	IEnumerator StartFiring() {
		
		
		yield return new WaitForSeconds(3f);
		GameObject.Find("CameraPrisoner1").SetActive(false);
		enemyList2 = GameObject.FindGameObjectsWithTag("EnemySoldier2");
		 // If the index is past the end of the list or that soldier already fires, nothing changes
		 // and the index stays.
		 if (Constants.nextFiringSoldierIndex < enemyList2.Length && !enemyList2[Constants.nextFiringSoldierIndex].GetComponent<CivilFighterEnemyScript>().isStartFiring) {
			enemyList2[Constants.nextFiringSoldierIndex].GetComponent<CivilFighterEnemyScript>().isStartFiring = true;
			Constants.nextFiringSoldierIndex++;
		}
	}
}
