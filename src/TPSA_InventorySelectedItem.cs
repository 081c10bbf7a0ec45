/*
 * The selection marker of the inventory screen, which moves onto the slot under the pointer.
 * TPSA_PlayerInventory gives it its Inventory when it builds the slots. Each TPSA_InventoryItem the
 * pointer enters records here whether the selected item is a weapon, hides the item options and
 * stores the slot's Position as SelectedItemPosition.
 */
using UnityEngine;

public class TPSA_InventorySelectedItem : MonoBehaviour
{
    public TPSA_PlayerInventory Inventory;
    public bool IsSelectedItemWeapon;
    public bool ShowOptions;
    public int SelectedItemPosition;
}
