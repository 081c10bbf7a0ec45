/*
 * Marks a pushable object and gives the left and right hand targets and the rigidbody to use.
 */
using UnityEngine;

public class TPSA_PushObject : MonoBehaviour
{
    public Transform LeftHandPosition;
    public Transform RightHandPosition;
    public Rigidbody ParentRigidbody;

    void Start()
    {
        // This only logs an error; the rigidbody is left in place.
        if (GetComponent<Rigidbody>() != null)
            Debug.LogError("You should not use rigidbody component to this object.");
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        // Both hand transforms must be assigned, or drawing the selection gizmo throws.
        Gizmos.DrawSphere(LeftHandPosition.position, 0.08f);
        Gizmos.DrawSphere(RightHandPosition.position, 0.08f);
    }
}
