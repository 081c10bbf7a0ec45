/*
 * Toggles the sniper scope when a tap cast from the HUD camera hits the ZoomButton collider,
 * switching field of view, crosshairs, gun visibility, and the Player's look sensitivity and Noise
 * setting together, and recording the state in a shared static flag.
 */
using UnityEngine;

public class ZoomButtonScript : MonoBehaviour {

	public Camera HudCamera;
	RaycastHit hit;
	Ray ray;
	public int zoom = 60;
	public bool isZoomed ;


	int normal = 60;
	float smooth = 5.0f;

	public GameObject CrossHairSmall;
	public GameObject CrossHairLarge;
	public Camera PlayerCamera;

	public MeshRenderer GunRender;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Eases toward zoom each frame by a deltaTime*5 share of the gap; at 60 fps that share is
		// about 0.083, so the first frame from 60 toward 10 drops about 4.2 degrees.
		PlayerCamera.fieldOfView = Mathf.Lerp(PlayerCamera.fieldOfView, zoom, Time.deltaTime * smooth);
		
		if (Input.GetMouseButtonDown (0)) {
			ray = HudCamera.ScreenPointToRay (Input.mousePosition);

			if (Physics.Raycast(ray , out hit)){
				if (hit.collider.tag == "ZoomButton") {
					isZoomed = !isZoomed;
					if (isZoomed == true) {
						Constants.isGameZoom = true;
						zoom = 10;
						GunRender.enabled = false;
						GameObject.Find("Player").GetComponent<MouseLooking>().sensitivityX = 2.5f;
						GameObject.Find("Player").GetComponent<MouseLooking>().sensitivityY = 2.5f;
						GameObject.Find("Player").GetComponent<MouseLooking>().Noise = true;
						CrossHairLarge.SetActive(true);
						CrossHairSmall.SetActive(false);
					}
					else if(isZoomed == false){
						GunRender.enabled = true;
						GameObject.Find("Player").GetComponent<MouseLooking>().sensitivityX = 20f;
						GameObject.Find("Player").GetComponent<MouseLooking>().sensitivityY = 20f;
						GameObject.Find("Player").GetComponent<MouseLooking>().Noise = false;
						Constants.isGameZoom = false;
						CrossHairLarge.SetActive(false);
						CrossHairSmall.SetActive(true);
						zoom = normal;
					}
				}

			}
		}
	}


	/// <summary>
	/// Shows the gun again without touching zoom state, crosshairs or sensitivity.
	/// </summary>
	public void setGunRendererOn(){
		GunRender.enabled = true;
	}
}
