/*
 * Triggers the parent SuicideAttack's blast the first time a BlastPoint-tagged collider enters;
 * BlastCheck blocks repeats.
 */
using UnityEngine;

public class ExplosionTrigger : MonoBehaviour {
	bool BlastCheck = true;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "BlastPoint" && BlastCheck)
		{
			BlastCheck = false;
			gameObject.GetComponentInParent<SuicideAttack>().SuicideBlast();
		}
		
	}
}
