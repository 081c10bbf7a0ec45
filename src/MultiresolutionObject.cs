/*
 * Caches the GUITexture attached to this object when it starts.
 */
using UnityEngine;

public class MultiresolutionObject : MonoBehaviour {

	private GUITexture texture;

	// Use this for initialization
	void Start () {
		texture = transform.GetComponent<GUITexture>();
	}
}
