/*
 * Slides this object one unit along -x and back forever, easing both ways, after 0.1 s.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("x", -1, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
