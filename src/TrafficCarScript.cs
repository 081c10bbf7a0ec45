/*
 * Drives a car with a NavMeshAgent around a loop of waypoints, which are the children of targets
 * taken in order. When the car gets within two units of the current waypoint it moves on to the
 * next one, and after the last it wraps back to the first. PoliceCarAgentSuspension hands the car
 * to physics for two seconds before the agent resumes.
 */
using UnityEngine;
using System.Collections;

public class TrafficCarScript : MonoBehaviour {

	public GameObject targets;
	public NavMeshAgent mNavMeshAgent;
	/// <summary>
	/// Index of the current waypoint child; it can be set in the inspector to start partway round
	/// the loop.
	/// </summary>
	public int i;
	private float dist;

	// Use this for initialization
	void Start () {
		mNavMeshAgent = GetComponent<NavMeshAgent>();
		mNavMeshAgent.destination = targets.transform.GetChild(i).transform.position;
	}

	// Update is called once per frame
	
	void Update () {
		if(mNavMeshAgent.enabled == true){
			dist = Vector3.Distance(targets.transform.GetChild(i).transform.position, this.transform.position);
			mNavMeshAgent.destination = targets.transform.GetChild(i).transform.position;
			// For example, with four waypoints, reaching index 3 makes i 4, which equals
			// childCount, so i resets to 0.
			if (dist < 2)
			{
				i++;
				if (i < targets.transform.childCount)
					mNavMeshAgent.destination = targets.transform.GetChild(i).transform.position;
				if (i == targets.transform.childCount)
				{
					i = 0;
					mNavMeshAgent.destination = targets.transform.GetChild(i).transform.position;
				}
			}
		}

	}
	
	public void PoliceCarAgentSuspension(){
		GetComponent<Rigidbody>().useGravity = true;
		// Disabling the agent makes Update's guard skip waypoint steering while gravity acts on
		// the rigidbody.
		mNavMeshAgent.enabled = false;
		mNavMeshAgent.speed = 0;
		mNavMeshAgent.acceleration = 0;
		StartCoroutine (Wait ());
	}
	
	IEnumerator Wait() {
		yield return new WaitForSeconds (2);
		mNavMeshAgent.enabled = true;
		// Speed and acceleration come back as a fixed 10, not as whatever they were before the
		// suspension.
		mNavMeshAgent.speed = 10;
		mNavMeshAgent.acceleration = 10;
		GetComponent<Rigidbody>().useGravity = false;
	}
}
