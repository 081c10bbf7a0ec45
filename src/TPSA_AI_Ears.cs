/*
 * Trigger volume that reports the player: while a Player-tagged collider stays inside, it sets
 * HearSteps and refreshes the source position every physics step. Leaving clears only HearSteps.
 */
using UnityEngine;

public class TPSA_AI_Ears : MonoBehaviour
{
    public bool Active = true;
    public bool HearSteps; 
    public Vector3 SoundSourcePosition;
    public Transform SoundSource; 
         
    void OnTriggerStay(Collider other) 
    {
        if (other.tag == "Player")
        {
            HearSteps = true;
            SoundSource = other.transform;
            SoundSourcePosition = SoundSource.position; 
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            HearSteps = false;
        }
    }
}
