/*
 * Reads the camera's vertical aim in LateUpdate, which runs after animation has posed the bones.
 * It bends the middle spine by that aim and points the right hand at the aim target. The spine
 * step scales one component of the spine's local rotation by AimY divided by SpineRotationAdjust
 * and then blends halfway toward the result. When RotateTorso is set, accumulated horizontal mouse
 * input also twists the torso. Awake must find TPSA_PlayerController on Character before the hand
 * step runs.
 */
using UnityEngine;

public class TPSA_AimController : MonoBehaviour
{
	public bool Active;
    public bool RotateTorso;                // Rorate Torso instead of Spine 1 only.

    public TPSA_PlayerCamera PCamera;
    public Transform Character;
    public Transform MiddleSpine;               // Character Spine 1.
    public Transform RightHand;
    public Transform AimTarget;     // Target Camera is looking.

    public RotationAxis Spine1RotationAxis = RotationAxis.Z;

    public Quaternion RightHandRotationAdjust;  // Adjust Right hand rotation position.

    public enum RotationAxis { X, Y, Z}

	private float AimY;
    private float Spine1Rotation;       // Character belly rotation.

    [Range(-20, 20)]
    public float SpineRotationAdjust = 8.5f;    // Value to divide camera angle (AimY)

    private TPSA_PlayerController pController;

    private float x = 0.0f;
    private float xSpeed = 13;
    private float xMinLimit = -1.2f;
    private float xMaxLimit = 1.2f;	

	void Start ()
	{
	}
	
	void Awake () 
	{
        if (pController == null)
        {
            pController = Character.gameObject.GetComponent<TPSA_PlayerController>();
        }
	}

	void LateUpdate() 
	{
		if (PCamera == null) return;

		// AimY is copied before the Active and NaN checks, so it updates even while inactive.
		AimY = PCamera.AimY;
		
		if(!Active) return;
		
		// This stops a NaN aim from spreading into the bone rotations.
		if(float.IsNaN(AimY)) return;

		ProcessSpine1Rotation ();
		ProcessRightHandRotation ();
	}

	/// <summary>
	/// Reports true if any of the four components is NaN.
	/// </summary>
	bool isNaN (Quaternion q)
	{	
        return (float.IsNaN(q.x) || float.IsNaN(q.y) || float.IsNaN(q.z) || float.IsNaN(q.w));
	}


    /// <summary>
    /// Wraps the angle by 360 once, then clamps it. With limits of ±1.2, an x of 1.5 becomes 1.2.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

	void ProcessSpine1Rotation()
	{
		// Example: AimY 17 with an adjust of 8.5 gives 2, doubling the chosen component. Rounding
		// keeps two decimals. An adjust of zero gives NaN or an infinity, which the check below
		// skips.
		Spine1Rotation = AimY / SpineRotationAdjust;
		Spine1Rotation = Mathf.Round (Spine1Rotation * 100f) / 100f;

		if (!float.IsNaN (Spine1Rotation) && !float.IsInfinity (Spine1Rotation)) 
		{
            // Mouse X builds up across frames at 0.13 per axis unit and is clamped to ±1.2.
            x -= Input.GetAxis("Mouse X") * xSpeed * 0.01f;
            x = ClampAngle(x, xMinLimit, xMaxLimit);

		    Quaternion checkSpine;

            // Components are written directly, so Spine1Rotation multiplies raw quaternion values.
            // RotateTorso also replaces x with x/3, which is at most 0.4 in size, and always
            // scales z.
            if (RotateTorso)
                checkSpine = new Quaternion(x / 3, MiddleSpine.localRotation.y, MiddleSpine.localRotation.z * Spine1Rotation, MiddleSpine.localRotation.w);
            else if(Spine1RotationAxis == RotationAxis.Z)
                checkSpine = new Quaternion(MiddleSpine.localRotation.x, MiddleSpine.localRotation.y, MiddleSpine.localRotation.z * Spine1Rotation, MiddleSpine.localRotation.w);
            else if (Spine1RotationAxis == RotationAxis.Y)
                checkSpine = new Quaternion(MiddleSpine.localRotation.x, MiddleSpine.localRotation.y * Spine1Rotation, MiddleSpine.localRotation.z, MiddleSpine.localRotation.w);
            else
                checkSpine = new Quaternion(MiddleSpine.localRotation.x * Spine1Rotation, MiddleSpine.localRotation.y, MiddleSpine.localRotation.z, MiddleSpine.localRotation.w);
		
			// A NaN candidate leaves the spine as animated. Otherwise, blending halfway each frame
			// smooths the change.
			if(!isNaN(checkSpine))
                MiddleSpine.localRotation = Quaternion.Lerp (MiddleSpine.localRotation, checkSpine, 0.5f);
		}
	}

	void ProcessRightHandRotation()
	{
        // The hand turns only while the weapon controller has not reached its minimum distance.
        if (!pController.PWController.ReachMinimumDistance)
		{
			Vector3 lookHan = AimTarget.position - RightHand.position;
			Quaternion rotHand = Quaternion.LookRotation (lookHan);
			// Multiplying on the right applies RightHandRotationAdjust in the hand's own space,
			// after its forward axis has been aimed at the target.
			rotHand = rotHand * RightHandRotationAdjust;
			RightHand.rotation = rotHand;
		}
	}
}
