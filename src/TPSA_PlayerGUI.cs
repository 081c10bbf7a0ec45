/*
 * Draws the player's HUD every frame from the player controller. It shows the ammo text and weapon
 * icon for the selected weapon, a radial health circle whose fill and colour follow Health over
 * MaxHealth, and an ammo picture chosen from WeaponBullets by the bullet count. ShowPickupObject
 * shows a banner with an icon and a name, and a coroutine hides it two seconds later. Awake
 * publishes the component as Instance for other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Class that controlls the player's GUI
/// </summary>
public class TPSA_PlayerGUI : MonoBehaviour
{
    public static TPSA_PlayerGUI Instance;
    public TPSA_PlayerController PController;
    public Text Bullets;
    public RawImage Weapon;
    /// <summary>
    /// These images are indexed by bullet count, so entry i stands for i bullets, and counts past
    /// the end show the last entry.
    /// </summary>
    public Texture[] WeaponBullets;
    public RawImage WeaponBulletsSource;
    [SerializeField]
    private Image HealthCircle;
    [SerializeField]
    private Color start;
    [SerializeField]
    private Color end;
    public GameObject itemPrefab;
    public GameObject ItemsContainer;
    public RawImage PickupMessage;
    public RawImage PickupMessageTexture;
    public Text PickupMessageObjectName;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Forcing a radial 360 fill from the bottom lets fillAmount alone draw the health ring.
        HealthCircle.type = Image.Type.Filled;
        HealthCircle.fillMethod = Image.FillMethod.Radial360;
        HealthCircle.fillOrigin = (int)Image.Origin360.Bottom;
    }

    void Update()
    {
        if (PController == null)
        {
            return;
        }
        if (PController.PWController.CurrentSelectedWeapon != null)
        {
            var pwc = PController.PWController;
            var bullets = pwc.CurrentSelectedWeapon.BulletsLeft;
            // The reserve equals boxes times magazine size. For example, 5 loaded with 3 boxes of
            // 7 shows "5 / 21".
            var maxBullets = pwc.CurrentSelectedWeapon.BulletBoxCount * pwc.CurrentSelectedWeapon.MaxBullets;
            Bullets.text = bullets.ToString() +" / "+ (maxBullets).ToString();

            if (pwc.CurrentSelectedWeapon.BulletType == TPSA_BulletType.Type.None)
            {
                Bullets.enabled = false;
            }
            else
            {
                Bullets.enabled = true;
            }
            if (pwc.CurrentSelectedWeapon.WeaponGUI != null)
            {
                Weapon.enabled = true;
                Weapon.texture = pwc.CurrentSelectedWeapon.WeaponGUI;
            }
            else
            {
                // A weapon without a WeaponGUI texture hides the ammo text as well, even when it
                // uses bullets.
                Bullets.enabled = false;
                Weapon.enabled = false;
            }
        }
        else
        {
            Weapon.texture = null;
            Weapon.enabled = false;
            Bullets.enabled = false;
        }

        //update player health
        float healthToDisplay = PController.Health / PController.MaxHealth;
        // A ratio of 0.25 fills a quarter of the circle and tints it a quarter of the way from
        // start toward end.
        HealthCircle.fillAmount = healthToDisplay;
        HealthCircle.color = Color.Lerp(start, end, healthToDisplay);

        //update weapons
        if (Bullets.enabled)
        {
            // ShowBullets reads CurrentSelectedWeapon without a null check. It is safe to call
            // here only because Bullets stays disabled whenever no weapon is selected.
            ShowBullets();
        }
        else if (WeaponBullets.Length > 0)
        {
            // When ammo is hidden, as with melee, no weapon or no weapon icon, the first image is
            // shown.
            WeaponBulletsSource.texture = WeaponBullets[0];
        }
    }

    /// <summary>
    /// Manage bullet images
    /// </summary>
    void ShowBullets()
    {
        // The count here adds the loaded bullets to the full reserve and then clamps it to a valid
        // index. For example, 5 + 7 * 3 = 26 with 10 images shows WeaponBullets[9].
        if (WeaponBullets.Length > 0)
        {
            var bulletQtd = PController.PWController.CurrentSelectedWeapon.BulletsLeft +
                        (PController.PWController.CurrentSelectedWeapon.MaxBullets * PController.PWController.CurrentSelectedWeapon.BulletBoxCount);
            if (bulletQtd >= WeaponBullets.Length)
            {
                bulletQtd = WeaponBullets.Length - 1;
            }
            if (bulletQtd < 0)
            {
                bulletQtd = 0;
            }
            WeaponBulletsSource.texture = WeaponBullets[bulletQtd];
        }
    }

    public void ShowPickupObject(Texture tex, string name)
    {
        PickupMessage.gameObject.SetActive(true);
        PickupMessage.enabled = true;
        PickupMessageTexture.texture = tex;
        PickupMessageObjectName.text = name;
        // Cancelling the pending hide means a second pickup within two seconds restarts the timer
        // instead of being hidden early. It stops every coroutine started on this component.
        StopAllCoroutines();
        StartCoroutine(showPickupMessage());
    }


    IEnumerator showPickupMessage()
    {
        yield return new WaitForSeconds(2f);
        PickupMessage.enabled = false;
        PickupMessage.gameObject.SetActive(false);
    }
}
