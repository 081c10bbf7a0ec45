/*
 * Spins about local z at 100 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class IndicateRotation : MonoBehaviour {

		private float speed = 1.0f;

		void Start ()
		{

		}

		void Update()
		{
				transform.Rotate(0,0,1*Time.deltaTime*100);
		}
}
