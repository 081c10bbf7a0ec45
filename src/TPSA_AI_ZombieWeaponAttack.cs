/*
 * Sits on a zombie's weapon collider and passes physical contacts with the player to the zombie.
 * Touching a Player-tagged collider on a hitLayer layer raises hitPlayer and calls Attack, which
 * deals damage only during the attack animation. Separating clears the flag.
 */
using UnityEngine;

public class TPSA_AI_ZombieWeaponAttack : MonoBehaviour
{
    public TPSA_AI_ZombieBehaviour TZmb; 
    public LayerMask hitLayer;

    void OnCollisionEnter(Collision collision)
    {
        int layer = collision.collider.gameObject.layer;

        // Verify if this weapon collider collided with the desired target (the player)
        if (hitLayer.value == (hitLayer.value | (1 << layer)) && collision.collider.gameObject.tag == "Player")
        {
            TZmb.hitPlayer = true;
            TZmb.Attack(collision.gameObject);
        }
    }
    
    void OnCollisionExit(Collision collision)
    {
        int layer = collision.collider.gameObject.layer;

        // Verify if this weapon collider collided with the desired target (the player)
        if (hitLayer.value == (hitLayer.value | (1 << layer)) && collision.collider.gameObject.tag == "Player")
        {
            TZmb.hitPlayer = false;
        }
    }
}
