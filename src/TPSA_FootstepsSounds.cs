/*
 * Plays the player's footsteps. Each frame it copies the controller's CurrentSpeed. When this
 * foot's trigger enters a collider on a hitLayer layer, it picks a clip from TPSA_Sounds by the
 * ground tag and sets volume and pitch from that speed. A 0.5 second gap and the CanPlay flag,
 * which any trigger exit re-arms, limit each contact to one sound.
 */
using UnityEngine;

public class TPSA_FootstepsSounds : MonoBehaviour
{
    public TPSA_PlayerController PController;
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
    }

    void Update()
    {
        // Without a controller, the last MovementSpeed (from the Inspector or an earlier frame)
        // stays in use.
        if (PController == null)
        {
            return;
        }

        MovementSpeed = PController.CurrentSpeed; 
    }

    void OnTriggerEnter(Collider col)
    {
        if (CanPlay && Time.time > lastTime)
        {
            int layer = col.gameObject.layer;
            
            if (hitLayer.value == (hitLayer.value | (1 << layer)))
            {
                lastTime = Time.time + 0.5f; 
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
        
        // Volume is 0.1 plus 0.35 per unit of speed, clamped to 1, so speed 2 gives 0.8 and speed
        // 3 reaches 1.
        if (MovementSpeed < 0f)
        {
            Volumeref = Mathf.Clamp01(0.1f + (MovementSpeed * -1 * 0.35f));
        }
        else
        {
            Volumeref = Mathf.Clamp01(0.1f + (MovementSpeed * 0.35f));
        }
        
        // Pitch holds at 0.77 for speeds from -0.1 to 0.1 and otherwise rises 0.3 per unit of the
        // speed's size up to the clamp at 1. Speed 0.5 gives 0.92, and speed 1 gives 1.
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
        AudioClip selectedAudio = null;
        // Starts as an empty array, so an unknown tag skips the indexing and returns a null clip.
        AudioClip[] footsteps = new AudioClip[0];

        switch (cTag)
        {
            case "Concrete":
                footsteps = TPSA_Sounds.Instance.FootstepsConcrete;
                break;
            case "Dirty":
                footsteps = TPSA_Sounds.Instance.FootstepsDirty;
                break;
            case "Forest":
                footsteps = TPSA_Sounds.Instance.FootstepsForest;
                break;
            case "Gravel":
                footsteps = TPSA_Sounds.Instance.FootstepsGravel;
                break;
            case "Metal":
                footsteps = TPSA_Sounds.Instance.FootstepsMetal;
                break;
            case "Wood":
                footsteps = TPSA_Sounds.Instance.FootstepsWood;
                break;
            default:
                break;
        }

        if (footsteps.Length > 0)
        {
            selectedAudio = footsteps[Random.Range(0, footsteps.Length)];
        }
        
        footsteps = null;
        
        return selectedAudio;
    }

}
