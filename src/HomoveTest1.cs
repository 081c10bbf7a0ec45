/*
 * Holds a Person reference set in the Inspector; Start and Update do nothing.
 */
using UnityEngine;

public class HomoveTest1 : MonoBehaviour {

	// Use this for initialization
	public GameObject Person;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
