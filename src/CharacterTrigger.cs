/*
 * Handles trigger contacts: touching a "GroundPoint" marks the parent player controller grounded,
 * and entering either tagged checkpoint switches from the third-person character to the
 * first-person player. The switch shows the HUD and play buttons, enables mouse look, and hides
 * the joystick, third-person camera and map camera. On level 9, each checkpoint also activates its
 * own enemy group.
 */
using UnityEngine;

public class CharacterTrigger : MonoBehaviour
{
	public GameObject Player, HudLayer, Canvas, Character,PlayButtons,JoystickButtons,ThirdPersonCam,enemySoldierLevel1;
	public GameObject[] EnemySoldiers,EnemySoldiers2;
	void Start () {
	
	}

	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider other)

	{
		if (other.gameObject.tag=="GroundPoint") 
		{
			gameObject.GetComponentInParent<TPSA_PlayerController>().IsGrounded=true;
			// Turning off this object's own box collider means grounding is set only once.
			gameObject.GetComponent<BoxCollider>().enabled=false;
		}
		if(other.gameObject.tag=="PlayerPosition8")
		{
			Constants.isThirdPerson=false;
			GameObject.Find("Parking_Sign_Round1").SetActive(false);
			Player.SetActive (true);
			PlayButtons.SetActive(true);
			Player.GetComponent<MouseLooking>().enabled=true;
			Character.SetActive (false);
			HudLayer.SetActive (true);
			JoystickButtons.SetActive(false);
			ThirdPersonCam.SetActive(false);
			enemySoldierLevel1.SetActive(true);
			// Only level 9 gets this checkpoint's extra soldiers.
			if(Constants.levelid==9)
			{
				for(int i=0;i<EnemySoldiers.Length;i++)
				{
					EnemySoldiers[i].SetActive(true);
				}
			}
			GameObject.Find ("MapCamera").SetActive (false);
			// Disabling the checkpoint's collider stops a second entry from repeating the switch.
			other.gameObject.GetComponent<BoxCollider>().enabled=false;
		}
		if(other.gameObject.tag=="PlayerPosition28")
		{
			Constants.isThirdPerson=false;
			Debug.Log ("PlayerPosition28");
			GameObject.Find("Parking_Sign_Round2").SetActive(false);
			Player.SetActive (true);
			Player.GetComponent<MouseLooking>().enabled=true;
			PlayButtons.SetActive(true);
			Character.SetActive (false);
			HudLayer.SetActive (true);
			HudLayer.SetActive (true);
			JoystickButtons.SetActive(false);
			ThirdPersonCam.SetActive(false);
			GameObject.Find ("MapCamera").SetActive (false);
			// This checkpoint activates the second group, not the first.
			if(Constants.levelid==9)
			{
				for(int i=0;i<EnemySoldiers2.Length;i++)
				{
					EnemySoldiers2[i].SetActive(true);
				}
			}
			other.gameObject.GetComponent<BoxCollider>().enabled=false;
		}
	}

}
