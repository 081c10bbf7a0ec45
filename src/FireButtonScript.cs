/*
 * Fires the sniper gun when a touch lands on the fire button. Each touch is cast as a ray through
 * the HUD camera. When the ray hits a collider tagged Striker, the script records the next fire
 * time and sends a Fire message to the object named SniperGun.
 */
using UnityEngine;

public class FireButtonScript : MonoBehaviour
{
    public Camera HudCamera;
    RaycastHit hit;
    Ray ray;
    internal float SniperGun_nextFire;
    public float SniperGun_fireRate = 3f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This runs on every frame in which touches exist, not only when a touch begins, so a
        // finger held on the button sends Fire on each frame.
        if (Input.touchCount > 0)
        {
            int touchCount = Input.touchCount;
            for (int i = 0; i < touchCount; i++)
            {
                ray = HudCamera.ScreenPointToRay(Input.GetTouch(i).position);
                Debug.Log("Hello");
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.tag == "Striker")
                    {
                        Debug.Log("Striker Button hit");
                        Debug.Log("GUN TYPE " + Constants.CurrentGunType.ToString());
                        // Next fire time is the current time plus SniperGun_fireRate, for example
                        // 10 + 3 = 13 seconds; this class only stores it and never checks it.
                        SniperGun_nextFire = Time.time + SniperGun_fireRate;
                        // Needs an active object named SniperGun with a Fire method, since
                        // GameObject.Find returns null when no active object has that name.
                        GameObject.Find("SniperGun").SendMessage("Fire");
                    }
                }
            }
        }
    }
}
