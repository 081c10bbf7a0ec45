/*
 * Starts loading the ad network, then loads the next scene after a 1.5-second wait.
 */
using UnityEngine;
using System.Collections;

public class SplashSceneScript : MonoBehaviour
{

	void Start()
	{
		AdNetwork.loadAdNetwork ();
		StartCoroutine (WaitAndLoadGame ());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator WaitAndLoadGame()
	{
		yield return new WaitForSeconds (1.5f);

		// Build index 1 is the second scene in the build settings list.
		Application.LoadLevel (1);
	}
}
