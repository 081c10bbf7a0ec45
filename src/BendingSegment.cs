/*
 * Holds settings for bending a bone chain from firstTransform to lastTransform, with angle limits
 * and responsiveness. NonAffectedJoints pairs a joint with an effect weight.
 */
using UnityEngine;

[System.Serializable]
public class BendingSegment
{
    public Transform firstTransform;
    public Transform lastTransform;
    public float thresholdAngleDifference;
    public float bendingMultiplier = 0.6f;
    public float maxAngleDifference = 30f;
    public float maxBendingAngle = 80f;
    public float responsiveness = 5f;
    /// <summary>
    /// Internal fields are working state; Unity does not serialize them because they are not
    /// public.
    /// </summary>
    internal float angleH;
    internal float angleV;
    internal Vector3 dirUp;
    internal Vector3 referenceLookDir;
    internal Vector3 referenceUpDir;
    internal int chainLength;
    internal Quaternion[] origRotations;
}

[System.Serializable]
public class NonAffectedJoints
{
    public Transform joint;
    public float effect;
}
