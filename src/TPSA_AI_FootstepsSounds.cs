/*
 * Plays an enemy footstep when this foot's trigger touches a collider on one of the hitLayer
 * layers. The clip comes from TPSA_AI_Sounds by the ground's tag, and volume and pitch scale with
 * MovementSpeed. A 0.6 second gap and the CanPlay flag, which any trigger exit re-arms, keep one
 * contact from sounding twice.
 */
using UnityEngine;

public class TPSA_AI_FootstepsSounds : MonoBehaviour
{
    public Collider FootCollider;
    public float MovementSpeed;
    public bool CanPlay = true;
    public AudioSource FootAudioSource;
    public LayerMask hitLayer;

    private float lastTime;
    
    void Start()
    {
        if (FootAudioSource == null)
        {
            FootAudioSource = gameObject.GetComponent<AudioSource>();
        }

        if (FootCollider == null)
        {
            FootCollider = gameObject.GetComponent<BoxCollider>();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (CanPlay && Time.time > lastTime)
        {
            int layer = col.gameObject.layer;
            
            // True when the layer's bit is already in the mask. For example, layer 8 gives 1 << 8
            // = 256, and ORing it in leaves the mask unchanged only if that bit was set.
            if (hitLayer.value == (hitLayer.value | (1 << layer)))
            {
                lastTime = Time.time + 0.6f;
                FootStrike(col.tag); 
                CanPlay = false;
            }
        }
    }
    
    void OnTriggerExit(Collider col)
    {
        CanPlay = true; 
    }

    public void FootStrike(string tag)
    {
        float Volumeref = 1f;
        float pitchRef = 1f;
        
        // Volume is 0.1 plus 0.35 per unit of speed, clamped to 1, so speed 2 gives 0.8. Below 0
        // the sign is flipped, so negative speeds count by their size.
        if (MovementSpeed < 0f)
        {
            Volumeref = Mathf.Clamp01(0.1f + (MovementSpeed * -1 * 0.35f));
        }
        else
        {
            Volumeref = Mathf.Clamp01(0.1f + (MovementSpeed * 0.35f));
        }
        
        if (MovementSpeed < 0.1 && MovementSpeed >= -0.1f)
        {
            pitchRef = Mathf.Clamp01(0.77f);
        }
        else if (MovementSpeed < -0.1f)
        {
            pitchRef = Mathf.Clamp01(0.77f + (MovementSpeed * -1 * 0.3f));
        }
        else
        {
            pitchRef = Mathf.Clamp01(0.77f + (MovementSpeed * 0.3f)); 
        }

        FootAudioSource.pitch = pitchRef;
        
        FootAudioSource.PlayOneShot(SelectFootSound(tag), Volumeref);
    }

    AudioClip SelectFootSound(string cTag)
    {
        if (cTag == null)
        {
            return null;
        }
        
        return TPSA_AI_Sounds.Instance.SelectHitAudio(cTag);
    }

}
