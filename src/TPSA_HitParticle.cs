/*
 * Picks the particle prefab to spawn for a hit, based on the tag of the surface that was struck,
 * from six prefabs assigned in the inspector. Other code reaches it through the static Instance
 * that Awake sets. SelectHitParticle only returns the prefab and does not instantiate it.
 */
using UnityEngine;

/// <summary>
/// Class for TPSA_HitParticle
/// </summary>
public class TPSA_HitParticle : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this, so with several copies in a scene the one that woke last wins.
    /// </summary>
    public static TPSA_HitParticle Instance;
    public GameObject MetalParticle;
    public GameObject BodyParticle;
    public GameObject WaterParticle;
    public GameObject ConcreteParticle;
    public GameObject BoxParticle;
    public GameObject WoodParticle;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Select the particle to use for a hit
    /// </summary>
    /// <param name="HitTag">
    /// A <see cref="System.String"/>
    /// </param>
    /// <returns>
    /// A <see cref="GameObject"/>
    /// </returns>
    public GameObject SelectHitParticle(string HitTag)
    {
        GameObject ps = null;

        // Several tags share a prefab: Body and Enemy both give BodyParticle, Box and Carpet give
        // BoxParticle, and Water and Wet give WaterParticle. Any other tag leaves ps null. A null
        // is also returned when the chosen prefab slot is unassigned.
        switch (HitTag)
        {
            case "Concrete":
                ps = ConcreteParticle;
                break;
            case "Body":
                ps = BodyParticle;
                break;
            case "Enemy":
                ps = BodyParticle;
                break;
            case "Water":
                ps = WaterParticle;
                break;
            case "Box":
                ps = BoxParticle;
                break;
            case "Carpet":
                ps = BoxParticle;
                break;
            case "Metal":
                ps = MetalParticle;
                break;
            case "Wet":
                ps = WaterParticle;
                break;
            case "Wood":
                ps = WoodParticle;
                break;
        }
        return ps;
    }
}
