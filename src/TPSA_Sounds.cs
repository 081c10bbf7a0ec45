/*
 * Central clip library for the player side, holding footstep sets per ground tag plus weapon,
 * impact, pain and dodge clips. Awake publishes this component as the static Instance, which the
 * player footstep script reads on every step. One must be loaded, and a later one replaces the
 * earlier.
 */
using UnityEngine;

public class TPSA_Sounds : MonoBehaviour
{
    public static TPSA_Sounds Instance; 

    public AudioClip[] FootstepsConcrete;
    public AudioClip[] FootstepsDirty;
    public AudioClip[] FootstepsForest;
    public AudioClip[] FootstepsGravel;
    public AudioClip[] FootstepsMetal;
    public AudioClip[] FootstepsWood;

    public AudioClip[] WeaponKnifeWhoosh;
    public AudioClip[] WeaponShootFX;

    public AudioClip[] HitConcrete;
    public AudioClip[] HitWood;
    public AudioClip[] HitGravel;
    public AudioClip[] HitMetal;
    public AudioClip[] HitBody;

    public AudioClip[] PlayerPainSound;
    public AudioClip PlayerDodge;

    void Awake()
    {
        Instance = this; 
    }

    public AudioClip SelectRandomFxAudio()
    {
        // Picks a random shoot audio when there is one
        AudioClip selectedAudio = null;
        
        // Returns null when no shoot clips are assigned.
        if (WeaponShootFX.Length > 0)
        {
            selectedAudio = WeaponShootFX[Random.Range(0, WeaponShootFX.Length)];
        }
        
        return selectedAudio;
    }
    
    /// <summary>
    /// Maps a surface tag to a random impact clip. Body and Enemy share the HitBody set, and any
    /// other tag, or an empty set, returns null.
    /// </summary>
    public AudioClip SelectHitAudio(string HitTag)
    {
        AudioClip selectedSound = null;
        
        switch (HitTag)
        {
            case "Concrete":
                if (HitConcrete.Length > 0)
                {
                    // Random.Range(int, int) excludes its upper bound, so indices run from 0 to
                    // Length − 1.
                    selectedSound = HitConcrete[Random.Range(0, HitConcrete.Length)];
                }
                break;
            case "Wood":
                if (HitWood.Length > 0)
                {
                    selectedSound = HitWood[Random.Range(0, HitWood.Length)];
                }
                break;
            case "Metal":
                if (HitMetal.Length > 0)
                {
                    selectedSound = HitMetal[Random.Range(0, HitMetal.Length)];
                }
                break;
            case "Gravel":
                if (HitGravel.Length > 0)
                {
                    selectedSound = HitGravel[Random.Range(0, HitGravel.Length)];
                }
                break;
            case "Body":
                if (HitBody.Length > 0)
                {
                    selectedSound = HitBody[Random.Range(0, HitBody.Length)];
                }
                break;
            case "Enemy":
                if (HitBody.Length > 0)
                {
                    selectedSound = HitBody[Random.Range(0, HitBody.Length)];
                }
                break;
        }
        
        return selectedSound;
    }
    

}
