using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that controlls the player's inventory
/// </summary>
public class TPSA_PlayerInventory : MonoBehaviour {
    public bool Visible;
    /// <summary>
    /// SetMovingItem sets this and MoveItem clears it. MoveItem does nothing while it is false.
    /// </summary>
    public bool IsMovingItem;
    public TPSA_PlayerController PController;

    public Texture LockedTexture;
    public Texture SlotTexture;
    public Texture SlotTMoveTexture;
    public List<TPSA_InventoryItem> Items = new List<TPSA_InventoryItem>();
    public List<TPSA_InventoryItem> Weapons = new List<TPSA_InventoryItem>();

    public GameObject ItemsList;
    public GameObject WeaponsList;
    public GameObject SlotPrefab;
    public GameObject SelectedSlotPrefab;

    /// <summary>
    /// Each line actually receives ItemsPerLine + 1 slots. The defaults of 5 and 3 give 18 item
    /// slots.
    /// </summary>
    public int ItemsPerLine = 5;
    public int NumberOfLines = 3;

    public GameObject LeftUpPanel;
    public GameObject LeftDownPanel;
    public GameObject RightUpPanel;

    public Text ItemDescriptionName;
    public Text ItemDescription;
    public RawImage ItemDescriptionImage;

    public AudioClip SelectAudio;

    /// <summary>
    /// This is the layout cursor for the next slot, in local UI units. Each Generate method resets
    /// it before placing its grid.
    /// </summary>
    private int x = 9;
    private int y = -10;

    public TPSA_InventoryItem movingItem;
    Transform selectedTransform;

    void Start()
    {
        movingItem = null;
        // Items must be generated first, because GenerateItems is what reparents
        // SelectedSlotPrefab and gives it this inventory.
        GenerateItems();
        GenerateWeapons();
        selectedTransform = SelectedSlotPrefab.transform;
    }

    void ActivatePanels(bool active)
    {
        LeftUpPanel.SetActive(active);
        LeftDownPanel.SetActive(active);
        RightUpPanel.SetActive(active);
    }

    void Update()
    {
        // Pressing the key inverts Visible, so the same key opens and closes the screen.
        if (Input.GetKeyDown(KeyCode.I))
        {
            if(Visible)
            {
                Visible = false;
            }else
            {
                Visible = true;
            }
        }
        
        if(!Visible)
        {
            // LeftUpPanel serves as the marker for all three panels, so they are switched only
            // when their state actually changes.
            if(LeftUpPanel.activeSelf)
            {
                ActivatePanels(false);
            }
            // While hidden, control is granted again on every frame, not just at the moment of
            // closing.
            PController.CanControll = true;
            PController.PCamera.CanControll = true;
            return;
        }

        //this UI is visible
        if (!LeftUpPanel.activeSelf)
        {
            ActivatePanels(true);
        }
        PController.CanControll = false;
        PController.PCamera.CanControll = false;

        // Slots are redrawn every visible frame, so changes made by the Add, Use, Drop and Move
        // methods appear without any explicit refresh call.
        UpdateItemslist();
        UpdateWeapons();
    }

    /// <summary>
    /// A slot object is shown only while Active. Its background is the locked texture if Locked,
    /// otherwise the move texture while isMoving, otherwise the normal slot texture.
    /// </summary>
    void UpdateItemslist()
    {
        foreach (var item in Items)
        {
            if (!item.Active)
            {
                if (item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(false);
                }            
            }else
            {
                if (!item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(true);
                }
            }

            if (item.Locked)
            {
                item.SlotImage.texture = LockedTexture;
            }else
            {
                if (item.isMoving)
                {
                    item.SlotImage.texture = SlotTMoveTexture;                    
                }else
                {
                    item.SlotImage.texture = SlotTexture;
                }
            }

            // An icon needs a positive Id, an image and an icon object. A slot marked Empty keeps
            // its image data but hides the icon and blanks the quantity, so Id 0 never shows an
            // icon.
            if (item.Id > 0 && item.InventoryImage != null && item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = true;
                item.InventoryImageObj.texture = item.InventoryImage;
                if(item.Empty)
                {
                    item.InventoryImageObj.enabled = false;
                    item.ItemQtd.text = string.Empty;
                }
            }else if (item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = false;
            }
                       
        }
    }

    /// <summary>
    /// This applies the same visibility, background and icon rules as UpdateItemslist, but to the
    /// Weapons list.
    /// </summary>
    void UpdateWeapons()
    {
        foreach (var item in Weapons)
        {
            if (!item.Active)
            {
                if (item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(false);
                }
            }
            else
            {
                if (!item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(true);
                }
            }

            if (item.Locked)
            {
                item.SlotImage.texture = LockedTexture;
            }
            else
            {
                if(item.isMoving)
                {
                    item.SlotImage.texture = SlotTMoveTexture;
                }
                else
                {
                    item.SlotImage.texture = SlotTexture;
                }
            }

            if (item.Id > 0 && item.InventoryImage != null && item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = true;
                item.InventoryImageObj.texture = item.InventoryImage;
                if (item.Empty)
                {
                    item.InventoryImageObj.enabled = false;
                    item.ItemQtd.text = string.Empty;
                }
            }
            else if (item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = false;
            }
        }
    }

    /// <summary>
    /// Used when a slot is selected
    /// </summary>
    /// <param name="prnt"></param>
    public void SetSelectedTransformParent(Transform prnt)
    {
        // Reparenting the highlight into the chosen slot makes it follow that slot's position.
        selectedTransform.SetParent(prnt);
    }

    /// <summary>
    /// Used to change objects between slots
    /// </summary>
    /// <param name="mitem"></param>
    public void SetMovingItem(TPSA_InventoryItem mitem)
    {
        // This only records the source slot. The swap itself happens in MoveItem.
        IsMovingItem = true;
        movingItem = mitem;
    }
    public void MoveItem(TPSA_InventoryItem target)
    {
        if(!IsMovingItem || movingItem == null)
        {
            return;
        }
        
        //cache stuff
        var previousPosition = movingItem.Position;
        // The target's fields are copied out first because Items[target.Position] is the target
        // slot itself, and its data is overwritten before it is written into the source slot. For
        // example, moving slot 2 onto slot 5 puts slot 2's data in slot 5 and slot 5's old data in
        // slot 2.
        var previousItemname = target.Name;
        var previousItemDescription = target.Desciption;
        var previousItemIType = target.Type;
        var previousItemImage = target.InventoryImage;
        var previousItemId = target.Id;
        var previousItemQtd = target.Qtd;
        var previousItemEmpty = target.Empty;
        var previousItemLocked = target.Locked;
        var previousItemQtdText = target.ItemQtd.text;

        // The list is chosen from the moving item's type alone, and target.Position is used as an
        // index into that same list.
        if (movingItem.Type != TPSA_Object.Type.Weapon)
        {
            Items[target.Position].Name = movingItem.Name;
            Items[target.Position].Desciption = movingItem.Desciption;
            Items[target.Position].Type = movingItem.Type;
            Items[target.Position].InventoryImage = movingItem.InventoryImage;
            Items[target.Position].Id = movingItem.Id;
            Items[target.Position].Qtd = movingItem.Qtd;
            Items[target.Position].isMoving = false;
            Items[target.Position].Empty = movingItem.Empty;
            Items[target.Position].Locked = movingItem.Locked;
            Items[target.Position].ItemQtd.text = movingItem.ItemQtd.text;

            Items[previousPosition].Name = previousItemname;
            Items[previousPosition].Desciption = previousItemDescription;
            Items[previousPosition].Type = previousItemIType;
            Items[previousPosition].InventoryImage = previousItemImage;
            Items[previousPosition].Id = previousItemId;
            Items[previousPosition].Qtd = previousItemQtd;
            Items[previousPosition].isMoving = false;
            Items[previousPosition].Empty = previousItemEmpty;
            Items[previousPosition].Locked = previousItemLocked;
            Items[previousPosition].ItemQtd.text = previousItemQtdText;
        }
        else
        {
            Weapons[target.Position].Name = movingItem.Name;
            Weapons[target.Position].Desciption = movingItem.Desciption;
            Weapons[target.Position].Type = movingItem.Type;
            Weapons[target.Position].InventoryImage = movingItem.InventoryImage;
            Weapons[target.Position].Id = movingItem.Id;
            Weapons[target.Position].Qtd = movingItem.Qtd;
            Weapons[target.Position].isMoving = false;
            Weapons[target.Position].Empty = movingItem.Empty;
            Weapons[target.Position].Locked = movingItem.Locked;
            Weapons[target.Position].ItemQtd.text = movingItem.ItemQtd.text;

            Weapons[previousPosition].Name = previousItemname;
            Weapons[previousPosition].Desciption = previousItemDescription;
            Weapons[previousPosition].Type = previousItemIType;
            Weapons[previousPosition].InventoryImage = previousItemImage;
            Weapons[previousPosition].Id = previousItemId;
            Weapons[previousPosition].Qtd = previousItemQtd;
            Weapons[previousPosition].isMoving = false;
            Weapons[previousPosition].Empty = previousItemEmpty;
            Weapons[previousPosition].Locked = previousItemLocked;
            Weapons[previousPosition].ItemQtd.text = previousItemQtdText;
        }

        //clean the cache
        previousItemname = null;
        previousItemDescription = null;
        previousItemImage = null;
        // Resetting the move state makes the next MoveItem a no-op until SetMovingItem is called
        // again.
        movingItem = null;
        IsMovingItem = false;
    }

    /// <summary>
    /// Each slot prefab must have a slot RawImage as child 0, an icon RawImage as child 1 and a
    /// quantity Text as child 2. Every slot starts Locked, Active and Empty. With ItemsPerLine 5,
    /// one row sits at x = 9, 101, 193, 285, 377 and 469, and the next row starts 70 units lower at
    /// y = -80.
    /// </summary>
    void GenerateItems()
    {
        Items = new List<TPSA_InventoryItem>();
        
        int ItemId = 0;
        x = 9;
        y = -10;
        // The highlight object must carry a TPSA_InventorySelectedItem, which receives this
        // inventory here.
        TPSA_InventorySelectedItem selectedItem = SelectedSlotPrefab.GetComponent<TPSA_InventorySelectedItem>();
        selectedItem.Inventory = this;

        for (int i = 0; i < NumberOfLines; i++)
        {
            for (int j = 0; j < (ItemsPerLine + 1); j++)
            {
                var newItem = (GameObject)Object.Instantiate(SlotPrefab);
                newItem.transform.SetParent(ItemsList.transform);
                newItem.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
                TPSA_InventoryItem iscript = (TPSA_InventoryItem)newItem.AddComponent(typeof(TPSA_InventoryItem));
                iscript.Name = "Item";
                iscript.Locked = true;
                iscript.Active = true;
                iscript.Empty = true;
                
                iscript.Position = ItemId;
                iscript.SlotItem = newItem;

                RawImage sImage = newItem.transform.GetChild(0).GetComponent<RawImage>();
                iscript.SlotImage = sImage;

                sImage = newItem.transform.GetChild(1).GetComponent<RawImage>();
                iscript.InventoryImageObj = sImage;

                Text itemqtd = newItem.transform.GetChild(2).GetComponent<Text>();
                itemqtd.text = string.Empty;
                iscript.ItemQtd = itemqtd;
                iscript.Inventory = this;
                iscript.x = x;
                iscript.y = y;
                Items.Add(iscript);
                x += 92;

                if(j == ItemsPerLine)
                {
                    x = 9;
                    y -= 70;                    
                }

                ItemId++;
            }
        }

        // Parenting the highlight after all slots makes it the last sibling, so the UI draws it
        // above them.
        SelectedSlotPrefab.transform.SetParent(ItemsList.transform);
    }

    /// <summary>
    /// This uses the same grid layout as GenerateItems, in WeaponsList, but the slot count is
    /// capped by the player's configured weapons.
    /// </summary>
    void GenerateWeapons()
    {
        Weapons = new List<TPSA_InventoryItem>();

        int WeaponId = 0;
        int availableWeapons = PController.PWController.Weapons.Length;
        x = 9;
        y = -10;
        
        for (int i = 0; i < NumberOfLines; i++)
        {
            // Creation stops once WeaponId + 1 reaches the weapon count. For example, 4 configured
            // weapons give slots 0 to 2.
            if (WeaponId + 1 >= availableWeapons)
                break;

            for (int j = 0; j < (ItemsPerLine + 1); j++)
            {
                if (WeaponId + 1 >= availableWeapons)
                    break;

                var newItem = (GameObject)Object.Instantiate(SlotPrefab);
                newItem.transform.SetParent(WeaponsList.transform);
                newItem.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);
                TPSA_InventoryItem iscript = (TPSA_InventoryItem)newItem.AddComponent(typeof(TPSA_InventoryItem));
                iscript.Name = "Item";
                iscript.Locked = true;
                iscript.Empty = true;
                iscript.Active = true;

                iscript.Position = WeaponId;
                iscript.SlotItem = newItem;

                RawImage sImage = newItem.transform.GetChild(0).GetComponent<RawImage>();
                iscript.SlotImage = sImage;

                sImage = newItem.transform.GetChild(1).GetComponent<RawImage>();
                iscript.InventoryImageObj = sImage;

                Text itemqtd = newItem.transform.GetChild(2).GetComponent<Text>();
                itemqtd.text =string.Empty;
                iscript.ItemQtd = itemqtd;
                iscript.Inventory = this;
                iscript.x = x;
                iscript.y = y;
                Weapons.Add(iscript);
                x += 92;

                if (j == ItemsPerLine)
                {
                    x = 9;
                    y -= 70;
                }

                WeaponId++;
            }
        }
    }


    public void AddItem(string name, int id, TPSA_Object.Type type ,string descr, int qtd, Texture img, bool sumQtd = true)
    {
        bool alreadyExists = false;
        //check if item is already at the inventory
        foreach (var item in Items)
        {
            // The first pass only merges into an occupied slot with the same name, id and type.
            // For example, 3 plus 5 gives 8 when sumQtd is true, and 5 when it is false.
            if(item.Name == name && item.Id == id && item.Type == type && !item.Empty)
            {
                alreadyExists = true;
                if (sumQtd)
                {
                    item.Qtd += qtd;
                }else
                {
                    item.Qtd = qtd;
                }
                item.ItemQtd.text = item.Qtd.ToString();
                break;
            }
        }
        
        //add item at the inventory
        if(!alreadyExists)
        {
            // Otherwise the first Active, Empty slot in list order is claimed and unlocked. If
            // none is free, the item is not stored and nothing reports it.
            foreach (var item in Items)
            {
                if (item.Active && item.Empty)
                {
                    Items[item.Position].Locked = false;
                    Items[item.Position].Empty = false;
                    Items[item.Position].Name = name;
                    Items[item.Position].Id = id;
                    Items[item.Position].Type = type;
                    Items[item.Position].Desciption = descr;
                    Items[item.Position].Qtd = qtd;
                    Items[item.Position].InventoryImage = img;
                    Items[item.Position].ItemQtd.text = qtd.ToString();
                    
                    break;
                }
            }
        }
    }

    public void UseItem(string name, int id, TPSA_Object.Type type, int qtdLeft = -1)
    {
        //check if item is already at the inventory
        foreach (var item in Items)
        {
            // Unlike AddItem, this match does not skip Empty slots. The first slot with the same
            // name, id and type is used.
            if (item.Name == name && item.Id == id && item.Type == type)
            {
                // A qtdLeft of zero or more sets the count directly, and the default of -1
                // subtracts one. For example, a Qtd of 1 drops to 0 and the slot becomes Empty, so
                // AddItem can reuse it and its icon hides.
                if (qtdLeft > -1)
                {
                    item.Qtd = qtdLeft;
                }else
                {
                    item.Qtd--;
                }
                item.ItemQtd.text = item.Qtd.ToString();
                if(item.Qtd <= 0) {
                    item.Empty = true;
                }
                break;
            }
        }
    }


    /// <summary>
    /// Add weapon to the inventory UI and player
    /// </summary>
    /// <param name="id"></param>
    /// <param name="description"></param>
    /// <param name="texture"></param>
    /// <param name="name"></param>
    public void AddWeapon(int id, string description, Texture texture, string name = "")
    {
        bool alreadyExists = false;
        //check if item is already at the inventory
        foreach (var item in Weapons)
        {
            // Weapons count as duplicates by id alone, and only while their slot is not Empty.
            if (item.Id == id && !item.Empty)
            {
                alreadyExists = true;
                break;
            }
        }
        
        //add item at the inventory
        if (!alreadyExists)
        {
            // A new weapon takes the first Active, Empty weapon slot. It has no stack count, so
            // its quantity text stays blank.
            foreach (var item in Weapons)
            {
                if (item.Active && item.Empty)
                {
                    // The weapon config is looked up but only read when no name was passed, as the
                    // fallback display name.
                    TPSA_WeaponConfig wpn = PController.PWController.GetWeaponById(id);
                    Weapons[item.Position].Locked = false;
                    Weapons[item.Position].Empty = false;
                    if (name.Length > 0)
                    {
                        Weapons[item.Position].Name = name;
                    }
                    else
                    {
                        Weapons[item.Position].Name = wpn.Name;
                    }
                    Weapons[item.Position].Id = id;
                    Weapons[item.Position].Type = TPSA_Object.Type.Weapon;
                    Weapons[item.Position].Desciption = description;
                    Weapons[item.Position].InventoryImage = texture;
                    Weapons[item.Position].ItemQtd.text = string.Empty;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Remove the weapon from the player's inventory
    /// </summary>
    /// <param name="id"></param>
    public void DropWeapon(int id)
    {
        // Only the first occupied slot with this id is marked Empty. Its other data stays in
        // place, but UpdateWeapons hides its icon.
        foreach (var item in Weapons)
        {
            if (item.Id == id && !item.Empty)
            {
                item.Empty = true;
                break;
            }
        }
    }

    /// <summary>
    /// Return the IItem component using the position as reference
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public TPSA_InventoryItem GetIInventoryItemByPosition(int pos, bool weapon = false)
    {
        // The List indexer throws when pos is outside the list, and the null checks only cover
        // null entries.
        if (!weapon)
        {
            if (Items[pos] != null)
            {
                return Items[pos];
            }
        }else
        {
            if (Weapons[pos] != null)
            {
                return Weapons[pos];
            }
        }

        return null;
    }

    /// <summary>
    /// Return the IItem component using the Type or Type & Id as reference
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public TPSA_InventoryItem GetIInventoryItemByType(TPSA_Object.Type type, int id = 0)
    {
        // Only Items is searched, never Weapons. An id above 0 must match as well. Otherwise the
        // first slot of that type is returned, even if it is Empty.
        int itemCount = Items.Count;
        
        if (itemCount > 0)
        {
            for(int i= 0; i<itemCount; i++)
            {
                if(id > 0)
                {
                    if (Items[i].Type == type && Items[i].Id == id)
                    {
                        return Items[i];
                    }
                }else
                {
                    if (Items[i].Type == type)
                    {
                        return Items[i];
                    }
                }
            }
        }
        
        return null;
    }
}
