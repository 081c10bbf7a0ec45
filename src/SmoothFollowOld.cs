/*
 * The third-person camera. In LateUpdate, after the character has moved, it goes to a point
 * distance behind the target and height above it, turned by angle_offsetX degrees about the
 * target's up axis, and looks at the target. The joystick and arrow buttons set angle_offsetX back
 * to 0 to put the camera straight behind again. With damping above 0 the camera eases toward that
 * point each frame; at 0 it is placed there at once. The first frame after being enabled always
 * places it at once, so switching to this camera does not sweep it across the level.
 */
using UnityEngine;

public class SmoothFollowOld : MonoBehaviour
{
    public Transform target;
    public float distance = 5f;
    public float height = 2f;
    public float angle_offsetX;
    public float damping = 5f;

    bool placed;

    void OnEnable()
    {
        placed = false;
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        // Behind is the target's back, swung about its up axis by the offset, so a 90 offset
        // looks at the character from its side.
        Vector3 behind = Quaternion.AngleAxis(angle_offsetX, target.up) * -target.forward;
        Vector3 wanted = target.position + behind * distance + target.up * height;

        if (placed && damping > 0f)
        {
            transform.position = Vector3.Lerp(transform.position, wanted, Mathf.Clamp01(damping * Time.deltaTime));
        }
        else
        {
            transform.position = wanted;
            placed = true;
        }

        transform.LookAt(target);
    }
}
