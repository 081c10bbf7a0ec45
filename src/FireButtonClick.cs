/*
 * Turns on-screen button presses into player controller input. Each button object carries this
 * script and is identified by its tag. Pointer down sets the matching flag, Update turns the flags
 * into speed values each frame, and pointer up clears the flag and zeroes the speed. Only one
 * direction is applied per frame, checked in the order forward, back, right, left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButtonClick : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
	public bool down=false;
	public bool HeightUp=false,HeightDown =false;
	public bool Left = false, Right = false;
	public bool Up = false;
	public bool ForkUp = false,ForkDown =false;

	public TPSA_PlayerController playerController;
	
	public GameObject player;
	public GameObject MainCamera;
	
	private bool isonetimeonly;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// On the first frame of a forward press, the player's yaw is set to the camera's, the
		// camera is aligned back to the player, and the follow script's horizontal offset is
		// cleared. isonetimeonly keeps this from repeating until the button is released.
		if(Up == true){

			playerController.CurrentSpeed = 1;
			
			if(isonetimeonly == false){
				
				isonetimeonly= true;
				player.transform.localEulerAngles = new Vector3(0,MainCamera.transform.localEulerAngles.y,0);
				MainCamera.transform.localEulerAngles = new Vector3(0,player.transform.localEulerAngles.y,0);
				MainCamera.GetComponent<SmoothFollowOld>().angle_offsetX = 0;
			}
			
			
		}
		
		else if(down == true){
			
			playerController.CurrentSpeed = -1;
			
		}
		
		else if(Right == true){
			
			
			playerController.CurrentHorizontalSpeed = 1;
			
		}
		
		else if(Left == true){
			
			playerController.CurrentHorizontalSpeed = -1;
			
		}
		

	}

	/// <summary>
	/// The ...Button tags and the shorter Down, Left and Right tags set the same flags, so either
	/// tag works for a direction button.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if (gameObject.tag=="UPButton") {
			Up=true;
		}
		if (gameObject.tag == "DownButton") {
			down=true;		
		}
		if (gameObject.tag == "RightButton") {
			Right=true;
		}
		if (gameObject.tag == "LeftButton") {
			Left=true;
		}
		if (gameObject.tag == "HeightUp") {
						HeightUp = true;
				}
		if (gameObject.tag == "HeightDown") {
						HeightDown = true;
				}
		if (gameObject.tag == "Down")
		{
						down = true;		
				}
		if (gameObject.tag == "Left") {
						Left = true;
				}
		if (gameObject.tag == "Right")
		{
						Right = true;
				}
		if (gameObject.tag == "ForkUp")
		{
						ForkUp = true;
				}
		if (gameObject.tag == "ForkDown")
		{
						ForkDown = true;		
				}
		
	}
	/// <summary>
	/// Releasing a direction resets the controller speed that direction drives. The height and fork
	/// flags are only cleared, since Update never reads them.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
		if (gameObject.tag=="UPButton") {
			Up=false;
			playerController.CurrentSpeed = 0;
			isonetimeonly = false;
		}if (gameObject.tag == "DownButton") {
			down=false;
			playerController.CurrentSpeed = 0;
		}if (gameObject.tag == "RightButton") {
			Right=false;
			
			playerController.CurrentHorizontalSpeed = 0;
		}if (gameObject.tag == "LeftButton") {
			Left=false;
			
			playerController.CurrentHorizontalSpeed = 0;
		}
		// Releasing the fire button also clears the forward flag.
		if (gameObject.tag == "FireButton") {
			Up=false;
		}
		if (gameObject.tag == "HeightUp")
		{
			HeightUp = false;
		}
		if (gameObject.tag == "HeightDown")
		{
			HeightDown = false;
		}
		if (gameObject.tag == "Down")
		{
			down = false;
			playerController.CurrentSpeed = 0;
		}
		if (gameObject.tag == "Left")
		{
			Left = false;
			playerController.CurrentHorizontalSpeed = 0;
		}
		if (gameObject.tag == "Right")
		{
			Right = false;
			playerController.CurrentHorizontalSpeed = 0;
		}
		if (gameObject.tag == "ForkUp")
		{
			ForkUp = false;
		}
		if (gameObject.tag == "ForkDown")
		{
			ForkDown = false;
		}

	}
}
