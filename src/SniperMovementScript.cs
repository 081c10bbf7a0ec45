/*
 * Makes an enemy wander near its spawn point. Each cycle picks a random offset from that point and
 * walks there with an iTween move. The enemy then idles and waits five seconds before the next
 * move. The MoveCompleted flag passes control from Update to MoveEnemyRandomly and then from
 * stopanimation to ResetMovementPosition, and Start sets it so the first move begins on the first
 * frame.
 */
using UnityEngine;
using System.Collections;

public class SniperMovementScript : MonoBehaviour {
	[System.Serializable]
	public class Anim {
		
		public AnimationClip DeathAnimations;
		public AnimationClip FireAnimations;
		public AnimationClip IDLE;
		public AnimationClip RUN;
		public AnimationClip Walking;
	}
	public Anim anim;
	Timer SoldierFireTimer;
	Vector3 EnemyFirstPosition;
	public float rx;
	public float rz;
	public bool isDestroyed;
	public bool MoveCompleted;
	public bool isStartFiring;
	// Use this for initialization
	void Start () {
		// The spawn point is captured once, so every destination is an offset from it rather than
		// from the last destination, keeping the soldier within a one-unit square of home.
		EnemyFirstPosition = gameObject.transform.position;
		MoveCompleted = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (isStartFiring) {
			if (SoldierFireTimer.Toggle () ) {
			}
		}
		if (MoveCompleted) {
			Debug.Log("coming to play itween");
			MoveEnemyRandomly();
			// Cleared right after starting a move so Update starts only one tween per cycle;
			// ResetMovementPosition sets it again.
			MoveCompleted = false;
		}
	
	}
	void MoveEnemyRandomly(){
		if (!isDestroyed) {
			// Random.Range with int arguments excludes the upper bound, so each offset is 0 or 1;
			// for example rx 1 and rz 0 moves one unit along x.
			rx =  Random.Range (0, 2);
			rz =  Random.Range (0, 2);
			Vector3 MoveTo = EnemyFirstPosition;
			MoveTo.x = MoveTo.x + rx;
			MoveTo.z = MoveTo.z + rz;
			
			this.gameObject.transform.LookAt(MoveTo);
			// When the move ends, iTween calls stopanimation by name on this object; at speed 1 a
			// one-unit step takes about a second.
			iTween.MoveTo (gameObject, iTween.Hash ("position", MoveTo, "EaseType", "linear",  "speed" , 1f, "oncomplete", "stopanimation"));
			animation.CrossFade(anim.Walking.name, 0.1f);
		}
	}
		
	void stopanimation(){
		if (!isDestroyed) {
			int anim_walk_type = Random.Range (0, 3);
			
			animation.CrossFade (anim.IDLE.name, 0.1f);
			StartCoroutine(ResetMovementPosition());
		}
	
	}
	
	IEnumerator ResetMovementPosition(){
		yield return new WaitForSeconds (5);
		MoveCompleted = true;
	}

}
