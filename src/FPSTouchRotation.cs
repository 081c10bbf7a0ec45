/*
 * Turns the view left and right from touch drags. Each frame while the game is not over, every
 * touch in the Moved phase rotates the object about its local y axis by its horizontal movement
 * times sensitivityX. Unlike the gun pitch this turn is not clamped, so the view can spin all the
 * way around.
 */
using UnityEngine;

public class FPSTouchRotation : MonoBehaviour
{
    public bool Noise;
    float rotationY;
    float noisedeltaX;
    float rotationXtemp;
    public float rotationX;
    TouchScreenVal touch1;
    Transform currentPosition;
    public float sensitivityX = 0.5f;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float noiseX = 0.1f;
    float breathHolderValtarget = 1f;
    float breathHolderVal = 1f;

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
                for (int i = 0; i < touchCount; i++)
                {
                    // Touches that are beginning, stationary or ending are skipped, so only an
                    // actual drag turns the view.
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        // For example, a 40-pixel drag to the right at sensitivity 0.5 turns 20
                        // degrees.
                        transform.Rotate(0, Input.GetTouch(i).deltaPosition.x * sensitivityX, 0);
                    }
                }
            }
        }
    }
}
