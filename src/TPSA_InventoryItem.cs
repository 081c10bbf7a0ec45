/*
 * Represents one inventory slot. When the pointer enters the slot, the shared selection marker
 * moves onto it. The inventory's description panel then shows the item's name, count, description
 * and icon, or is cleared for a locked or empty slot. The marker is also told whether a weapon is
 * selected, has its options hidden and records this slot's Position. Nothing happens while
 * isMoving is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TPSA_InventoryItem : MonoBehaviour, IPointerEnterHandler
{
    public TPSA_PlayerInventory Inventory;
	public bool isMoving;

	public bool Active = true;
    public bool Locked = true;
    public bool Empty = true;
	public TPSA_Object.Type Type;
	public Texture InventoryImage;
	public string Name = string.Empty;
	public string Desciption = string.Empty;
	public int Id;
	public int Qtd;
	public int Position;

    public GameObject SlotItem;
    public RawImage SlotImage;
    public RawImage InventoryImageObj;
    public Text ItemQtd;

	public int x;
	public int y;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if(isMoving) return;
        
        Inventory.SetSelectedTransformParent(SlotItem.transform.parent);
        // The slot's x and y become the marker's local position within the parent set on the line
        // above.
        Inventory.SelectedSlotPrefab.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);

        TPSA_InventorySelectedItem InventorySelected = Inventory.SelectedSlotPrefab.GetComponent<TPSA_InventorySelectedItem>();       
        // The flag is reset first so that a weapon flag from an earlier slot does not linger.
        InventorySelected.IsSelectedItemWeapon = false;

		if (!Locked) 
		{
			if(!Empty)
			{
				if (Type == TPSA_Object.Type.Weapon) 
				{
                    // Weapons show no count; other items read, for example, "Bandage  x3", with
                    // two spaces.
                    Inventory.ItemDescriptionName.text = Name;
				} 
				else 
				{
					Inventory.ItemDescriptionName.text = Name + "  x" + Qtd.ToString();
				}

                Inventory.ItemDescription.text = Desciption;
                Inventory.ItemDescriptionImage.enabled = true;
                // The icon is taken from the slot's RawImage, not from the InventoryImage field.
                Inventory.ItemDescriptionImage.texture = InventoryImageObj.texture;

				if(Type == TPSA_Object.Type.Weapon)
                    InventorySelected.IsSelectedItemWeapon = true;
			}
			else
			{
				ShowEmpty();
			}
		}
		else
		{
			ShowEmpty();
		}

        // These steps run for locked and empty slots too, so the selected position always follows
        // the pointer.
        InventorySelected.ShowOptions = false;
        InventorySelected.SelectedItemPosition = Position;
	}


	void ShowEmpty ()
	{
		Inventory.ItemDescriptionName.text = string.Empty;
        Inventory.ItemDescription.text = string.Empty;
        Inventory.ItemDescriptionImage.enabled = false;
	}

    
}
