/*
 * Turns a fired physics object into an explosion on its first collision with a layer in
 * CheckLayer. On impact it spawns ImpactPrefab and plays ImpactAudio. It then sends ReceiveDamage
 * to every collider within DamageRange, pushes their rigidbodies away from the impact point and
 * destroys itself. Start caches the transform that the impact code reads, so impactReaction
 * depends on Start having run.
 */
using UnityEngine;


/// <summary>
/// Class to control the physics fire weapons
/// </summary>
public class TPSA_PhysicsFireObject : MonoBehaviour
{
    public Transform selfTransform;
    public Rigidbody SelfRigidBody;

    public TPSA_Damage DamageInformation;
    public AudioClip ImpactAudio;
    public GameObject ImpactPrefab;
    public LayerMask CheckLayer;
    /// <summary>
    /// This is set on the first qualifying contact so that later OnCollisionEnter calls, such as
    /// further bounces, cannot trigger a second explosion.
    /// </summary>
    private bool impactStarted;
    public float DamageRange = 50f;

    void Start()
    {
        selfTransform = this.transform;
        SelfRigidBody = this.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Send message to hited objects
    /// </summary>
    /// <param name="collision">The objects collision</param>
    void OnCollisionEnter(Collision collision)
    {
        if (!impactStarted)
        {
            int layer = collision.collider.gameObject.layer;
            // This is a layer-mask bit test. For example, a collider on layer 8 gives 1 << 8 =
            // 256, and the test passes only if bit 256 is set in CheckLayer.
            if ((this.CheckLayer.value & 1 << layer) == 1 << layer)
            {
                impactStarted = true;
                impactReaction();
            }
        }
    }

    /// <summary>
    /// Instantiate the impact prefab and shock wave
    /// </summary>
    void impactReaction()
    {
        // The sphere is gathered before anything is spawned or destroyed, so it reflects the
        // colliders present at the moment of impact.
        Collider[] colliders = Physics.OverlapSphere(selfTransform.position, DamageRange);

        if (ImpactPrefab != null)
        {
            Instantiate(ImpactPrefab, selfTransform.position, selfTransform.rotation);
            Destroy(this.gameObject, 6f);
        }

        if (ImpactAudio != null)
        {
            TPSA_Utils.PlaySoundAtPosition(ImpactAudio, selfTransform.position, 1f, null, DamageRange);
        }

        foreach (Collider hit in colliders)
        {
            // SendMessageUpwards reaches the collider's object and its parents.
            // DontRequireReceiver keeps objects without a ReceiveDamage handler from raising an
            // error. An object with several colliders in range gets the message once per collider.
            hit.SendMessageUpwards("ReceiveDamage", DamageInformation, SendMessageOptions.DontRequireReceiver);

            Rigidbody rb = hit.GetComponent<Rigidbody>();

            // VelocityChange ignores mass, so light and heavy bodies get the same speed change.
            // The push weakens with distance out to DamageRange, and the upwards modifier of 0
            // keeps it purely radial.
            if (rb != null)
                rb.AddExplosionForce(DamageInformation.Power, selfTransform.position, DamageRange, 0f, ForceMode.VelocityChange);
        }

        Destroy(this.gameObject);
    }
}
