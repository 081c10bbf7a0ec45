/*
 * Tilts the gun up and down from touch drags. Each frame while the game is not over, each touch's
 * vertical movement is scaled by sensitivityY and added to an accumulated pitch. The pitch is
 * clamped between minimumY and maximumY and written to the local x rotation, keeping the current
 * yaw.
 */
using UnityEngine;

public class FPSGunRotation : MonoBehaviour
{
    float rotationY;
    public bool Noise;
    public float sensitivityY = 0.5f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!Constants.isGameOver)
        {
            int touchCount = Input.touchCount;
            if (Input.touchCount > 0)
            {
                // Every touch adds its movement, so two fingers dragging together tilt the gun
                // twice as far.
                for (int i = 0; i < touchCount; i++)
                {
                    // For example, a 20-pixel upward drag adds 10 degrees at sensitivity 0.5;
                    // negating it next turns an upward drag into an upward tilt.
                    rotationY += Input.GetTouch(i).deltaPosition.y * sensitivityY;
                    rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
                    transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
                }
            }
        }
    }
}
