/*
 * Carries one hit's data: collider, damage, power, ray and hit.
 */
using UnityEngine;

public class TPSA_Damage
{    
    public Collider collider;
    public float Damage;
    public float Power;
    public Ray ray;
    public RaycastHit hit;
}
