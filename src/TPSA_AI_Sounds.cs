/*
 * Holds the enemies' footstep clip sets and returns a random clip for a ground tag. Awake stores
 * this component in the static Instance, which the enemy footstep script reads when a foot lands.
 * One must exist in the scene, and a later one replaces the earlier.
 */
using UnityEngine;

public class TPSA_AI_Sounds : MonoBehaviour
{
    public static TPSA_AI_Sounds Instance; 

    public AudioClip[] FootstepsConcrete;
    public AudioClip[] FootstepsDirty;
    public AudioClip[] FootstepsForest;
    public AudioClip[] FootstepsGravel;
    public AudioClip[] FootstepsMetal;
    public AudioClip[] FootstepsWood;

    void Awake()
    {
        Instance = this; 
    }
    
    public AudioClip SelectHitAudio(string HitTag)
    {
        AudioClip selectedSound = null;
        
        // Only Concrete, Metal, Wood and Forest are matched. Any other tag, or an empty set,
        // returns null.
        switch (HitTag)
        {
            case "Concrete":
                if (FootstepsConcrete.Length > 0)
                {
                    selectedSound = FootstepsConcrete[Random.Range(0, FootstepsConcrete.Length)];
                }
                break;
            case "Metal":
                if (FootstepsMetal.Length > 0)
                {
                    selectedSound = FootstepsMetal[Random.Range(0, FootstepsMetal.Length)];
                }
                break;
            case "Wood":
                if (FootstepsWood.Length > 0)
                {
                    selectedSound = FootstepsWood[Random.Range(0, FootstepsWood.Length)];
                }
                break;
            case "Forest":
                if (FootstepsForest.Length > 0)
                {
                    selectedSound = FootstepsForest[Random.Range(0, FootstepsForest.Length)];
                }
                break;
        }
        
        return selectedSound;
    }
    

}
