/*
 * The shooter's orbit camera. While CanControll, "Mouse X" turns it around the LookAt pivot and
 * "Mouse Y" tilts it; the tilt is AimY, the camera's pitch in degrees (positive looking down, as
 * in the euler x angle), clamped between MinAimY and MaxAimY. In LateUpdate, after the character
 * has moved, MCamera is put Distance behind the pivot along its view, AimedDistance while aimed,
 * with the pivot lowered by CrouchDrop while crouched, and faces the pivot. AimTarget is then kept
 * where the camera aims: the first thing the view line meets beyond the pivot, or AimDistance
 * beyond it when nothing is there. With CanControll off the camera still follows, but the mouse does not turn it.
 */
using UnityEngine;

public class TPSA_PlayerCamera : MonoBehaviour
{
    public Transform MCamera;       // The camera's transform; this object's when not set.
    public Camera CameraObject;     // The camera on MCamera; found there when not set.
    public Transform LookAt;        // The pivot the camera orbits, on the character.
    public Transform AimTarget;     // Kept where the camera aims.

    public bool CanControll = true;
    public bool IsAimed;
    public bool IsCrouched;

    public float AimY;              // Vertical aim angle in degrees, positive looking down.

    public float SensitivityX = 4f;
    public float SensitivityY = 2f;
    public float MinAimY = -40f;
    public float MaxAimY = 60f;

    public float Distance = 3f;
    public float AimedDistance = 1.5f;
    public float CrouchDrop = 0.5f;
    public float AimDistance = 100f;

    private float aimX;             // Horizontal orbit angle in degrees.

    void Awake()
    {
        // Set up in Awake, as other scripts read MCamera's Camera in their Start.
        if (MCamera == null)
        {
            MCamera = CameraObject != null ? CameraObject.transform : transform;
        }
        if (CameraObject == null)
        {
            CameraObject = MCamera.GetComponent<Camera>();
        }

        Vector3 angles = MCamera.localEulerAngles;
        aimX = angles.y;
        AimY = Mathf.Clamp(angles.x > 180f ? angles.x - 360f : angles.x, MinAimY, MaxAimY);
    }

    void Update()
    {
        if (!CanControll)
            return;

        aimX += Input.GetAxis("Mouse X") * SensitivityX;
        AimY -= Input.GetAxis("Mouse Y") * SensitivityY;
        AimY = Mathf.Clamp(AimY, MinAimY, MaxAimY);
    }

    void LateUpdate()
    {
        if (LookAt == null)
            return;

        Vector3 pivot = LookAt.position;
        if (IsCrouched)
        {
            pivot += Vector3.down * CrouchDrop;
        }

        Quaternion rotation = Quaternion.Euler(AimY, aimX, 0f);
        Vector3 forward = rotation * Vector3.forward;
        float distance = IsAimed ? AimedDistance : Distance;

        MCamera.position = pivot - forward * distance;
        MCamera.rotation = rotation;

        if (AimTarget == null)
            return;

        // The line starts at the pivot, so nothing between the camera and the character is aimed at.
        RaycastHit hit;
        if (Physics.Raycast(pivot, forward, out hit, AimDistance))
        {
            AimTarget.position = hit.point;
        }
        else
        {
            AimTarget.position = pivot + forward * AimDistance;
        }
    }
}
