/*
 * Marks a world item the player can pick up. While a collider carrying TPSA_PlayerController stays
 * inside this trigger, the controller is told pickup is allowed and is handed this object. On
 * exit, that state is cleared.
 */
using UnityEngine;

[System.Serializable]
public class TPSA_Object
{
    public enum Type { Key, Bandage, BulletBox, Weapon }
}

public class TPSA_PickObject : MonoBehaviour
{
    private TPSA_PlayerController tpc;
    public TPSA_Object.Type Type;
    public TPSA_PickPosition.Position PickPosition;
    public TPSA_BulletType.Type BulletType;
    public Texture Texture;
    public string Name = string.Empty;
    public string Description = string.Empty;
    public int Id;
    public int Quantity = 1;
    public bool ShowPickupMessage;

    void Start()
    {
    }

    void OnTriggerStay(Collider colider)
    {
        tpc = colider.GetComponent<TPSA_PlayerController>();

        if (tpc != null)
        {
            tpc.CanPickup = true;
            tpc.SetPickObject(this);
        }
    }

    void OnTriggerExit(Collider colider)
    {
        // Exiting sets the pick object to null even when another pick trigger still overlaps the
        // player; that trigger's next stay call sets it again.
        tpc = colider.GetComponent<TPSA_PlayerController>();

        if (tpc != null)
        {
            tpc.CanPickup = false;
            tpc.SetPickObject(null);
        }
    }
}
