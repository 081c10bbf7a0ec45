/*
 * Halts a hoMove path follower at waypoint pos and plays its idle animation. When Constants.isDied
 * is set, it resumes running and moves the stop point two waypoints ahead, and after the third
 * kill it activates AnimObject five seconds later.
 */
using UnityEngine;

public class HomovePauseScript : MonoBehaviour {

	int pos = 1;
	public AnimationClip Idle;
	public GameObject AnimObject;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<hoMove> ().currentPoint == pos) {
						GetComponent<hoMove> ().Pause ();
			GetComponent<hoMove> ().animation.Stop("Run");
			
			GetComponent<Animation>().Play();
			
			if(Constants.isDied == true){
				Constants.isDied = false;
				ResumeFun();
				pos = pos+2;				
			}
			
		}
	
	}
	
	void ResumeFun(){
		GetComponent<hoMove> ().Resume ();
		GetComponent<Animation>().Play("Run");
		if (Constants.NoOfEnemiesDestroyed == 3) {
			PlayAnim();	
		}
	}
	public void PlayAnim() {
		Invoke("CheckTrue",5);
	}
	void CheckTrue(){
		AnimObject.SetActive(true);
	}
	

}
