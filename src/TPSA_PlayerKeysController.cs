/*
 * Records key pickups against the configured Keys array. The first entry whose KeyId matches is
 * marked as held, its Quantity grows by qtd, and it is returned. When no entry matches, a new
 * default TPSA_KeyConfig is returned and the array is left as it was.
 */
using UnityEngine;

public class TPSA_PlayerKeysController : MonoBehaviour
{
    public TPSA_KeyConfig[] Keys;

    /// <summary>
    /// Save the picked key state
    /// </summary>
    /// <param name="qtd"></param>
    /// <param name="id"></param>
    public TPSA_KeyConfig PickupKey(int qtd, int id)
    {
        TPSA_KeyConfig pickedKey = new TPSA_KeyConfig();
        foreach (var key in Keys)
        {
            if (key.KeyId == id)
            {
                key.HasKey = true;
                key.Quantity += qtd;
                pickedKey = key;
                break;
            }
        }
        return pickedKey;
    }
}
