/*
 * Each frame the player controller must report melee use, and the selected weapon must have bullet
 * type None and a MeleeRayStartPoint. When all hold, a line is cast between the weapon's two melee
 * points against hitLayer, and any hit is handed to the player controller.
 */
using UnityEngine;


public class TPSA_MeleeWeapon : MonoBehaviour {
    public TPSA_PlayerController Pc;
    public Transform Player;
    public GameObject Teste;

    Transform RaycastStartPosition;
    Transform RaycastEndPosition;
    public LayerMask hitLayer;

    void Update()
    {
        if (Pc.UseMelee && Pc.PWController.CurrentSelectedWeapon != null
            && Pc.PWController.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None
            && Pc.PWController.CurrentSelectedWeapon.MeleeRayStartPoint != null)
        {
            RaycastStartPosition = Pc.PWController.CurrentSelectedWeapon.MeleeRayStartPoint;
            RaycastEndPosition = Pc.PWController.CurrentSelectedWeapon.MeleeRayEndPoint;
            RaycastHit hit;

            // Linecast reports only the first collider on the segment. Because this runs every
            // frame while melee is active, the same target can be reported over several
            // consecutive frames.
            if (Physics.Linecast(RaycastStartPosition.position, RaycastEndPosition.position, out hit, hitLayer))
            {
                Pc.HitEnemyWithMelee(hit.collider.gameObject, hit);
            }
        }
        else
        {
            // The cached points are dropped whenever melee is not active, so a later weapon switch
            // is not used with stale transforms.
            RaycastStartPosition = null;
            RaycastEndPosition = null;
        }        
    }
}
