/*
 * Bends an arm so that its hand reaches Target, such as the left hand onto a weapon's grip. In
 * LateUpdate, after animation has posed the bones, and only while IsActive with a Target and all
 * three bones set, it solves the two-bone chain upperArm, forearm, hand: the forearm is expected
 * to be a child of the upper arm and the hand a child of the forearm. From the bone lengths and
 * the distance to the target, the law of cosines places the elbow, on the side it was already
 * bent toward (downward when the arm is straight). The upper arm turns to point at that elbow and
 * the forearm then turns to point at the target. A target out of reach gets a nearly straight arm
 * pointing at it.
 */
using UnityEngine;

public class TPSA_IKArmSolver : MonoBehaviour
{
    public bool IsActive;
    public Transform Target;

    public Transform upperArm;
    public Transform forearm;
    public Transform hand;

    void LateUpdate()
    {
        if (!IsActive || Target == null || upperArm == null || forearm == null || hand == null)
            return;

        Vector3 shoulder = upperArm.position;
        Vector3 elbow = forearm.position;
        Vector3 wrist = hand.position;
        Vector3 target = Target.position;

        float upperLength = (elbow - shoulder).magnitude;
        float lowerLength = (wrist - elbow).magnitude;
        Vector3 toTarget = target - shoulder;
        float targetDistance = toTarget.magnitude;

        if (upperLength < 0.0001f || lowerLength < 0.0001f || targetDistance < 0.0001f)
            return;

        Vector3 targetDir = toTarget / targetDistance;

        // Keep the reach inside what the two bones can span, so the cosine stays in range.
        float reach = Mathf.Clamp(targetDistance,
                                  Mathf.Abs(upperLength - lowerLength) + 0.001f,
                                  upperLength + lowerLength - 0.001f);

        // Law of cosines: the angle at the shoulder between the target line and the upper arm.
        float cosShoulder = (upperLength * upperLength + reach * reach - lowerLength * lowerLength)
                            / (2f * upperLength * reach);
        cosShoulder = Mathf.Clamp(cosShoulder, -1f, 1f);
        float sinShoulder = Mathf.Sqrt(1f - cosShoulder * cosShoulder);

        // The elbow stays on the side it is bent toward now.
        Vector3 bendDir = PerpendicularPart(elbow - shoulder, targetDir);
        if (bendDir.magnitude < 0.0001f)
        {
            bendDir = PerpendicularPart(Vector3.down, targetDir);
            if (bendDir.magnitude < 0.0001f)
                bendDir = Vector3.Cross(targetDir, Vector3.right);
        }
        bendDir.Normalize();

        Vector3 newElbow = shoulder + targetDir * (cosShoulder * upperLength) + bendDir * (sinShoulder * upperLength);

        upperArm.rotation = Quaternion.FromToRotation(elbow - shoulder, newElbow - shoulder) * upperArm.rotation;

        // The forearm and hand have moved with the upper arm; now aim the forearm at the target.
        Vector3 movedElbow = forearm.position;
        Vector3 movedWrist = hand.position;
        forearm.rotation = Quaternion.FromToRotation(movedWrist - movedElbow, target - movedElbow) * forearm.rotation;
    }

    /// <summary>
    /// The part of v at right angles to the unit direction axis.
    /// </summary>
    static Vector3 PerpendicularPart(Vector3 v, Vector3 axis)
    {
        return v - axis * Vector3.Dot(v, axis);
    }
}
