/*
 * Spins this object a quarter turn about x per cycle, repeating forever after 0.4 s.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "linear", "loopType", "loop", "delay", .4));
	}
}
