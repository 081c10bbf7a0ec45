using UnityEngine;

public class CubeRotateScript : MonoBehaviour
{
	public bool RotationCheck;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (RotationCheck == true)
		{
			RotationCheck = false;
			transform.Rotate (100f, 0, 0);
		}
	}
}
