/*
 * Holds one key's inventory data: name, description, id, whether it is held, count, icon and world
 * texture.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TPSA_KeyConfig
{
    public string KeyName = "Master Key";
    public string KeyDescription = "A door key";
    public int KeyId;
    public bool HasKey;
    public int Quantity;
    public Texture KeyGUI;      // Inventory Icon
    public Texture KeyTextureToPickup;      // Key Texture In the World
}
