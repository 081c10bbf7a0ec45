/*
 * Manages a character's weapon set: which configured weapons are owned and selected, cycling
 * between them, and the effects of firing and reloading. Each frame, Update turns the aim state
 * into a crosshair size and a camera field of view for scoped weapons, and copies the selected
 * weapon's spare-box count from the player's inventory. LateUpdate then measures the distance to
 * whatever lies under the screen centre. Selection always ends in SelectWeapon, which first
 * deactivates everything, then marks and shows one config and passes its hand IK data to the
 * player controller. WhileShooting spends a bullet, spawns casing and flash effects and picks
 * raycast, physics or trajectory fire; targets receive damage through a ReceiveDamage message.
 */
using System;
using UnityEngine;

[Serializable]
public class TPSA_WeaponController : MonoBehaviour
{
    /// <summary>
    /// Supplies the camera, aim state, inventory and hand IK targets. Most methods here use it
    /// directly; only LateUpdate checks PController itself for null.
    /// </summary>
    public TPSA_PlayerController PController;
    /// <summary>
    /// Every weapon the character can carry. HasWeapon marks the ones owned and IsSelected marks
    /// the one in hand. Array order is the order used by next and previous selection.
    /// </summary>
    public TPSA_WeaponConfig[] Weapons;
    public Transform WeaponRoot;
    [HideInInspector]
    public TPSA_WeaponConfig CurrentSelectedWeapon = null;
    /// <summary>
    /// Written only by CalculateDistance, which leaves it unchanged while the player is not aiming.
    /// </summary>
    public bool ReachMinimumDistance;
    /// <summary>
    /// Measured from the aim controller's character, not from the camera. It becomes the full range
    /// of 800 when the ray hits nothing.
    /// </summary>
    public float DistanceToTarget = 800f;
    public LayerMask ValidLayers;
    /// <summary>
    /// Threshold in world units for ReachMinimumDistance. With the default 3.2, a tagged wall 2.5
    /// units away sets it true and one 4.0 units away sets it false.
    /// </summary>
    public float MinimumDistanceToAim = 3.2f;
    /// <summary>
    /// Has an effect only for weapons with UseScope. Update forces it off whenever the player stops
    /// aiming, so it must be set again on every new aim.
    /// </summary>
    public bool ActivateScope = false;
    public bool DrawCrosshair = true;
    public Texture Crosshair;
    public Texture ScopeTexture;
    /// <summary>
    /// Roughly the time SmoothDamp takes to move the crosshair to crosshairMinSize while aiming, or
    /// to crosshairMaxSize while shooting.
    /// </summary>
    public float CrosshairSmoothTime = .04f;
    public float crosshairMaxSize = 120f;
    public float crosshairMinSize = 80f;
    [HideInInspector]
    public float crosshairAnimSpeed = .0f;
    /// <summary>
    /// Current crosshair edge length in pixels; OnGUI draws it centred on the screen.
    /// </summary>
    public float crosshairCurretSize = .0f;

    private GameObject go;
    /// <summary>
    /// Time before which no impact FX sound and no empty-click sound may play. Both paths push it
    /// one second ahead, so they share one cooldown.
    /// </summary>
    private float lastTimePlayedFX;
    /// <summary>
    /// A separate 0.3-second cooldown, used only for surface hit sounds in RaycastFire.
    /// </summary>
    private float lastTimePlayedHit;
    private RaycastHit currentRaycastHit;
    /// <summary>
    /// Captured once in Start and restored whenever the scope is not in use. It keeps its default
    /// of 0 if PCamera was missing at Start.
    /// </summary>
    private float fieldOfViewOriginal;
    /// <summary>
    /// Cached bullet-box inventory entry for the selected weapon's id. Update refreshes it when the
    /// weapon changes, and UseBulletBox acts only when it matches the current weapon.
    /// </summary>
    private TPSA_InventoryItem inventoryItem;

    /// <summary>
    /// The last projectile spawned by PhysicsFire, which FixedUpdate keeps pushing while it is
    /// active. TrajectoryFire does not set it.
    /// </summary>
    private GameObject physicsObject;

    void Start()
    {
        if (PController.PCamera != null)
        {
            fieldOfViewOriginal = PController.PCamera.MCamera.GetComponent<Camera>().fieldOfView;
        }

        // Starts with every weapon hidden and none selected; this also resets PController.WeaponId
        // to 0.
        DeactivateAllWeapons();
    }

    void LateUpdate()
    {
        if (PController == null)
        {
            return;
        }
        // The 800 range matches DistanceToTarget's initial value, which is also the value it takes
        // when the ray hits nothing.
        CalculateDistance(800f);
    }

    void Update()
    {
        if (PController.IsAimed)
        {
            DrawCrosshair = true;
            // Shrinks the crosshair toward crosshairMinSize while aiming; each WhileShooting call
            // pulls it back toward the maximum.
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMinSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope && ActivateScope)
            {
                // A fixed 8-degree field of view gives the scope zoom. It is written again every
                // frame while scoped.
                PController.PCamera.CameraObject.fieldOfView = 8f;
            }
            else if (PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
            {
                // Restores the normal field of view when aiming without the scope, for example
                // right after the scope is switched off.
                PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            }
        }
        else
        {
            // Leaving aim always cancels the scope, so the next aim starts unscoped.
            ActivateScope = false;
            if (PController.PCamera != null && PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
            {
                PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
            }
            DrawCrosshair = false;
        }

        if (CurrentSelectedWeapon != null)
        {
            // Looks the entry up again only when the cache is empty or belongs to another weapon
            // id.
            if (inventoryItem == null || inventoryItem.Id != CurrentSelectedWeapon.WeaponId)
            {
                inventoryItem = PController.PInventory.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, CurrentSelectedWeapon.WeaponId);
            }
            if (inventoryItem != null)
            {
                // BulletBoxCount copies the inventory quantity every frame, and drops to 0 when
                // the player holds no box for this weapon.
                CurrentSelectedWeapon.BulletBoxCount = inventoryItem.Qtd;
            }
            else
            {
                CurrentSelectedWeapon.BulletBoxCount = 0;
            }
        }
    }

    void FixedUpdate()
    {
        // While the last physics projectile is active, force is added on every physics step, not
        // just once. It pushes along the current forward axis of the selected weapon's
        // PhysicsFireObjectPosition. For example, Power 500 adds a force between 501 and 549 on
        // each step, because integer Random.Range excludes its upper bound.
        if (physicsObject != null && physicsObject.activeSelf)
        {
            TPSA_PhysicsFireObject obj = physicsObject.GetComponent<TPSA_PhysicsFireObject>();
            if (obj == null || CurrentSelectedWeapon == null)
            {
                return;
            }
            if (CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
            {
                obj.SelfRigidBody.AddForce(CurrentSelectedWeapon.PhysicsFireObjectPosition.forward * (CurrentSelectedWeapon.Power + UnityEngine.Random.Range(1, 50)));
            }
        }
    }

    void OnGUI()
    {
        // Nothing is drawn without a default crosshair texture, not even the scope overlay, even
        // when the weapon supplies its own textures.
        if (this.Crosshair == null || !DrawCrosshair)
        {
            return;
        }
        Color tempColor = GUI.color;
        GUI.depth = 0;
        // Skips drawing at time zero and while the game is paused through timeScale.
        if (Time.time != 0 && Time.timeScale != 0 && DrawCrosshair)
        {
            if (!ActivateScope)
            {
                Texture drawTexture = this.Crosshair;
                // The weapon's own crosshair texture overrides the default one.
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Crosshair != null)
                {
                    drawTexture = CurrentSelectedWeapon.Crosshair;
                }
                // Draws the crosshair centred and at half opacity. With size 80 on a 1920x1080
                // screen, the rect starts at (920, 500), because 960 - 40 = 920 and 540 - 40 =
                // 500.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                GUI.DrawTexture(new Rect(Screen.width / 2 - crosshairCurretSize * 0.5f, Screen.height / 2 - crosshairCurretSize * 0.5f, crosshairCurretSize, crosshairCurretSize), drawTexture, ScaleMode.ScaleToFit, true, 0f);
            }
            // Restores the original colour so the scope overlay is not drawn at half alpha.
            GUI.color = tempColor;
            if (ActivateScope && ScopeTexture != null && CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope)
            {
                Texture drawTexture = ScopeTexture;
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Scope != null)
                {
                    drawTexture = CurrentSelectedWeapon.Scope;
                }
                // The scope covers the whole screen and is cropped to keep its aspect ratio. The
                // weapon's own scope texture overrides the default.
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), drawTexture, ScaleMode.ScaleAndCrop, true, 1f);
            }
        }
    }

    /// <summary>
    /// Selects next weapon
    /// </summary>
    public void SelectNextWeapon()
    {
        // When the player owns no weapon at all, the call just clears the selection.
        if (HasAnyWeapon())
        {
            WeaponsForward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    /// <summary>
    /// Selects the previous weapon.
    /// </summary>
    public void SelectPrevWeapon()
    {
        if (HasAnyWeapon())
        {
            WeaponsBackward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    /// <summary>
    /// Moves to the nearest owned weapon above the current index. Past the last owned weapon it
    /// leaves the hands empty instead of wrapping around. From empty hands it picks the first owned
    /// weapon, so repeated calls cycle through none, first, ..., last, none.
    /// </summary>
    private void WeaponsForward()
    {
        if (HasWeaponSelected())
        {
            int totalWeapons = Weapons.Length;
            int weaponIndex = GetCurrentWeaponIndex();
            int newWeaponIndex = weaponIndex + 1;
            // The current weapon is hidden before the search, so every path below either selects a
            // new weapon or clears them all.
            DeactivateSelectedWeapon();
            if (newWeaponIndex > totalWeapons - 1)
            {
                DeactivateAllWeapons();
            }
            else
            {
                bool playerHasNextWeapon = false;
                // Skips entries the player does not own. For example, owning indices 0 and 3 with
                // 0 selected, the loop passes 1 and 2 and selects 3.
                for (int i = newWeaponIndex; i < totalWeapons; i++)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        playerHasNextWeapon = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }
                if (!playerHasNextWeapon)
                {
                    DeactivateAllWeapons();
                }
            }
        }
        else
        {
            // Reached only after SelectNextWeapon has checked HasAnyWeapon, so FindIndex finds an
            // owned entry here.
            SelectWeaponByIndex(Array.FindIndex(Weapons, w => w.HasWeapon));
        }
    }

    /// <summary>
    /// Mirror of WeaponsForward. It moves to the nearest owned weapon below the current index,
    /// leaves the hands empty below index 0, and from empty hands picks the last owned weapon.
    /// </summary>
    private void WeaponsBackward()
    {
        if (HasWeaponSelected())
        {
            int weaponIndex = GetCurrentWeaponIndex();
            int newWeaponIndex = weaponIndex - 1;
            DeactivateSelectedWeapon();
            if (newWeaponIndex >= 0)
            {
                bool playerHasNextWeapon = false;
                for (int i = newWeaponIndex; i >= 0; i--)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        playerHasNextWeapon = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }
                if (!playerHasNextWeapon)
                {
                    DeactivateAllWeapons();
                }
            }
            else
            {
                DeactivateAllWeapons();
            }
        }
        else
        {
            SelectWeaponByIndex(Array.FindLastIndex(Weapons, w => w.HasWeapon));
        }
    }

    /// <summary>
    /// Turns an array index into its WeaponId and lets SelectWeapon do the work. Null or unowned
    /// entries are ignored, and nothing happens while the player owns no weapons.
    /// </summary>
    public void SelectWeaponByIndex(int weaponIndex)
    {
        if (HowManyWeaponsPlayerHas() == 0)
            return;

        if (Weapons[weaponIndex] != null && Weapons[weaponIndex].HasWeapon)
        {
            SelectWeapon(Weapons[weaponIndex].WeaponId);
        }
    }

    /// <summary>
    /// Selects by id, not by index, and does not check that this id is owned, so PickUpWeapon can
    /// call it right after granting ownership. Each entry whose id matches is selected and shown in
    /// turn, which leaves the last match as CurrentSelectedWeapon.
    /// </summary>
    public void SelectWeapon(int weaponId)
    {
        if (HowManyWeaponsPlayerHas() == 0)
            return;

        // Clearing first hides the previous weapon and resets PController.WeaponId, so an id that
        // matches no entry leaves the player empty-handed.
        DeactivateAllWeapons();
        int totalWeapons = Weapons.Length;
        for (int i = 0; i < totalWeapons; i++)
        {
            if (Weapons[i].WeaponId == weaponId)
            {
                Weapons[i].IsSelected = true;
                CurrentSelectedWeapon = Weapons[i];
                PController.WeaponId = Weapons[i].WeaponId;
                // Gives the player rig the new weapon's left-hand IK target and right-hand
                // rotation offset.
                PController.IKArmSolverLeft.Target = Weapons[i].LeftHandIK;
                PController.AimController.RightHandRotationAdjust = Weapons[i].RightHandRotationAdjust;
                ActivateSelectedWeapon();
            }
            else
            {
                Weapons[i].IsSelected = false;
            }
        }
    }

    public TPSA_WeaponConfig GetWeaponById(int id)
    {
        int totalWeapons = Weapons.Length;
        for (int i = 0; i < totalWeapons; i++)
        {
            if (Weapons[i].WeaponId == id)
            {
                return Weapons[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 0 both for the first weapon and when nothing is selected. WeaponsForward and
    /// WeaponsBackward call it only after HasWeaponSelected. If several owned entries are flagged
    /// as selected, the last one wins.
    /// </summary>
    public int GetCurrentWeaponIndex()
    {
        int currentWeaponIndex = 0;
        int totalWeapons = Weapons.Length;
        for (int i = 0; i < totalWeapons; i++)
        {
            if (Weapons[i].HasWeapon && Weapons[i].IsSelected)
            {
                currentWeaponIndex = i;
            }
        }
        return currentWeaponIndex;
    }

    public bool HasAnyWeapon()
    {
        bool hasAnyWeapon = false;
        if (HowManyWeaponsPlayerHas() > 0)
        {
            hasAnyWeapon = true;
        }

        return hasAnyWeapon;
    }

    public bool HasWeaponId(int id)
    {
        int howManyWeapons = Weapons.Length;
        for (int i = 0; i < howManyWeapons; i++)
        {
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only for an owned weapon whose magazine is below MaxBullets, for example 12 of 30 left.
    /// </summary>
    public bool HasWeaponIdAndNeedsToReload(int id)
    {
        int howManyWeapons = Weapons.Length;
        for (int i = 0; i < howManyWeapons; i++)
        {
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon && Weapons[i].BulletsLeft < Weapons[i].MaxBullets)
            {
                return true;
            }
        }

        return false;
    }

    public int HowManyWeaponsPlayerHas()
    {
        int howManyWeapons = 0;
        int totalWeaponsForPlayer = Weapons.Length;
        if (totalWeaponsForPlayer > 0)
        {
            for (int i = 0; i < totalWeaponsForPlayer; i++)
            {
                if (Weapons[i].HasWeapon)
                {
                    howManyWeapons++;
                }
            }
        }

        return howManyWeapons;
    }

    /// <summary>
    /// Shows the model only when it belongs to the current, selected weapon and is not already
    /// visible. This pair toggles WeaponGM.
    /// </summary>
    public void ActivateSelectedWeapon()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && !CurrentSelectedWeapon.WeaponGM.activeSelf)
        {
            CurrentSelectedWeapon.WeaponGM.SetActive(true);
        }
    }

    public void DeactivateSelectedWeapon()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && CurrentSelectedWeapon.WeaponGM.activeSelf)
        {
            CurrentSelectedWeapon.WeaponGM.SetActive(false);
        }
    }

    /// <summary>
    /// Hides each weapon through its Weapon transform's GameObject. Entries that are null or have
    /// no Weapon transform are skipped completely, so their IsSelected flag stays as it was.
    /// </summary>
    public void DeactivateAllWeapons()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            if (Weapons[i] == null)
                continue;

            if (Weapons[i].Weapon == null)
                continue;

            Weapons[i].IsSelected = false;
            Weapons[i].Weapon.gameObject.SetActive(false);
        }
        CurrentSelectedWeapon = null;
        // WeaponId 0 tells the player controller that no weapon is held.
        PController.WeaponId = 0;
    }

    public bool HasWeaponSelected()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected)
        {
            return true;
        }
        return false;
    }

    private void createMuzzleFlash()
    {
        if (CurrentSelectedWeapon.MuzzleFlashPosition == null || CurrentSelectedWeapon.MuzzleFlash == null)
        {
            return;
        }
        // Rotates the flash anchor by a random angle around its local Z on every shot. The
        // rotations build on each other, so successive flashes look different.
        CurrentSelectedWeapon.MuzzleFlashPosition.transform.localRotation *= Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
        Quaternion muzzelRotation = CurrentSelectedWeapon.MuzzleFlashPosition.transform.rotation;
        Vector3 muzzelPosition = CurrentSelectedWeapon.MuzzleFlashPosition.transform.position;
        GameObject currInstance = (GameObject)Instantiate(CurrentSelectedWeapon.MuzzleFlash, muzzelPosition, muzzelRotation);
        // Parenting the flash to the anchor makes it follow the weapon while it exists.
        TPSA_Utils.SetParentToObject(currInstance, CurrentSelectedWeapon.MuzzleFlashPosition);
    }

    private void createCapsule()
    {
        if (CurrentSelectedWeapon.Capsule == null)
        {
            return;
        }
        // Casings spawn 0.2 units above the weapon origin with a random orientation and need a
        // Rigidbody. They are kicked along the right axis of CapsulePosition, or of the weapon
        // when CapsulePosition is unset, with a random bonus of 1 to 49 added to CapsuleForce.
        GameObject currInstance = (GameObject)Instantiate(CurrentSelectedWeapon.Capsule, CurrentSelectedWeapon.Weapon.position + new Vector3(0, 0.2f, 0), UnityEngine.Random.rotation);
        if (CurrentSelectedWeapon.CapsulePosition == null)
        {
            currInstance.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.Weapon.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1,50)));
        }
        else
        {
            currInstance.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.CapsulePosition.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1, 50)));
        }
    }

    private void createBulletMark(RaycastHit hit)
    {
    }

    /// <summary>
    /// Requires a selected weapon and handles one shot per call. Each call grows the crosshair
    /// toward crosshairMaxSize, and the weapon's FireType chooses the hit model: instant rays, a
    /// pushed projectile, or a projectile launched with the player controller's starting velocity.
    /// </summary>
    public void WhileShooting()
    {
        if (CurrentSelectedWeapon.BulletsLeft > 0)
        {
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMaxSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (CurrentSelectedWeapon.ShootSound != null)
            {
                TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.ShootSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1f);
            }
            // The bullet is spent before the effects and hit resolution run, so the shot that
            // empties the magazine still fires.
            CurrentSelectedWeapon.BulletsLeft--;
            createCapsule();
            createMuzzleFlash();
            if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Raycast)
            {
                RaycastFire();
            }
            else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Physics)
            {
                PhysicsFire();
            }else if(CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Trajectory)
            {
                TrajectoryFire();
            }
        }
        else
        {
            // Empty clicks are limited to one per second through the shared FX cooldown.
            if (Time.time > lastTimePlayedFX)
            {
                lastTimePlayedFX = Time.time+1f;
                if (CurrentSelectedWeapon.NoBulletsSound != null)
                {
                    TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.NoBulletsSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1f);
                }
            }
        }
    }

    public void WhileReloading()
    {
        UseBulletBox();
    }

    /// <summary>
    /// Refills the current magazine from one inventory box, using the inventoryItem cached by
    /// Update. If that cache is missing, belongs to another weapon, or holds no boxes, nothing
    /// happens. Otherwise one box is removed and BulletsLeft is set straight to MaxBullets.
    /// </summary>
    public void UseBulletBox()
    {
        if (inventoryItem == null || inventoryItem.Id != CurrentSelectedWeapon.WeaponId)
        {
            return;
        }

        if (inventoryItem.Qtd <= 0)
        {
            return;
        }

        /**
         * Removing one from inventory... 
         **/
        PController.PInventory.UseItem(inventoryItem.Name, inventoryItem.Id, TPSA_Object.Type.BulletBox, -1);
        CurrentSelectedWeapon.BulletsLeft = CurrentSelectedWeapon.MaxBullets;
    }

    /// <summary>
    /// Refills a weapon by id without touching the inventory. Returns false when the player does
    /// not own that weapon.
    /// </summary>
    public bool UseBulletBox(int WeaponId)
    {
        int howManyWeapons = Weapons.Length;
        for (int i = 0; i < howManyWeapons; i++)
        {
            if (Weapons[i].WeaponId == WeaponId && Weapons[i].HasWeapon)
            {
                Weapons[i].BulletsLeft = Weapons[i].MaxBullets;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Grants ownership of the weapon and then selects it through SelectWeapon. An unknown id
    /// returns null and changes nothing.
    /// </summary>
    public TPSA_WeaponConfig PickUpWeapon(int weaponId)
    {
        foreach (var w in Weapons)
        {
            if (w.WeaponId == weaponId)
            {
                w.IsSelected = true;
                w.HasWeapon = true;
                SelectWeapon(weaponId);
                return w;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first config that uses this bullet type, whether or not the player owns it.
    /// </summary>
    public TPSA_WeaponConfig GetWeaponByType(TPSA_BulletType.Type bulletType)
    {
        foreach (var w in Weapons)
        {
            if (w.BulletType == bulletType)
            {
                return w;
            }
        }

        return null;
    }

    /// <summary>
    /// Casts from the centre of Camera.main and counts only tagged colliders on ValidLayers. When
    /// the ray hits an untagged collider, DistanceToTarget keeps its old value and
    /// ReachMinimumDistance becomes false.
    /// </summary>
    private void CalculateDistance(float _range)
    {
        if (!PController.IsAimed || CurrentSelectedWeapon == null || CurrentSelectedWeapon.MuzzleFlashPosition == null)
            return;

        //origin of Ray from centre of the camera
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        bool hasHit = false;

        if (Physics.Raycast(ray, out hit, _range, ValidLayers))
        {
            if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
            {
                hasHit = true;
                // Distance is measured from the character. For example, if the camera is 4 units
                // from a tagged wall but the character is 2.5 units from it, ReachMinimumDistance
                // becomes true with the default 3.2.
                DistanceToTarget = Vector3.Distance(hit.point, PController.AimController.Character.position);
            }
        }
        else
        {
            hasHit = false;
            DistanceToTarget = _range;
        }

        // The > 0 check excludes a distance of exactly zero.
        if (DistanceToTarget > 0 && DistanceToTarget < MinimumDistanceToAim && hasHit)
        {
            ReachMinimumDistance = true;
        }
        else
        {
            ReachMinimumDistance = false;
        }
    }

    private GameObject InstantiateParticle(RaycastHit hit, GameObject particle)
    {
        // Turns the effect so its up axis follows the surface normal.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
        Vector3 pos = hit.point;

        GameObject impactP = (GameObject)Instantiate(particle, pos, rot);
        // Parents the effect to the hit object so it moves with it.
        impactP.transform.parent = hit.transform;

        return impactP;
    }

    /// <summary>
    /// Builds the same damage packet as a raycast hit, but with an empty ray, and sends it up the
    /// target's hierarchy. Targets with no ReceiveDamage handler ignore it without error. The
    /// target must have a Collider, and TPSA_HitParticle.Instance must exist.
    /// </summary>
    public void MeleeAttack(GameObject target, RaycastHit hit)
    {
        //send damage to object...
        TPSA_Damage damage = new TPSA_Damage();
        damage.hit = hit;
        damage.collider = target.GetComponent<Collider>();
        damage.ray = new Ray();
        damage.Damage = CurrentSelectedWeapon.Damage;
        damage.Power = CurrentSelectedWeapon.Power;
        target.GetComponent<Collider>().SendMessageUpwards("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);

        GameObject particle = TPSA_HitParticle.Instance.SelectHitParticle(target.GetComponent<Collider>().tag);
        if (particle != null)
        {
            InstantiateParticle(hit, particle);
        }
    }

    void RaycastFire()
    {
        if (!HasWeaponSelected())
            return;

        for (int i = 0; i < CurrentSelectedWeapon.BulletPerShot; i++)
        {
            Vector3 reactionNormal;
            RaycastHit hit;
            // Each of the BulletPerShot rays is offset by up to Accuracy in viewport units around
            // the screen centre. For example, Accuracy 0.02 spreads the rays between 0.48 and 0.52
            // of the screen width and height. Unlike CalculateDistance, this ray uses no layer
            // mask.
            Ray ray = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0f));
            if (Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange))
            {
                // reactionNormal points from the hit back toward the muzzle, so negating it pushes
                // hit rigidbodies away from the muzzle with Power.
                reactionNormal = (-(hit.point - CurrentSelectedWeapon.MuzzleFlashPosition.position)).normalized;
                if (hit.rigidbody)
                {
                    hit.rigidbody.AddForceAtPosition(-CurrentSelectedWeapon.Power * reactionNormal, hit.point);

                }
                // Effects, sounds and damage apply only to tagged colliders; untagged ones get
                // only the physics push.
                if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
                {
                    int randomNumberCraterFXSound = UnityEngine.Random.Range(0, 6);
                    if (randomNumberCraterFXSound == 0 || randomNumberCraterFXSound == 3 || randomNumberCraterFXSound == 6)
                    {
                        if (Time.time > lastTimePlayedFX)
                        {
                            lastTimePlayedFX = Time.time + 1f;
                            TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectRandomFxAudio(), hit.point, 1f, hit.transform, 1f);
                        }
                    }
                    GameObject particle = TPSA_HitParticle.Instance.SelectHitParticle(hit.collider.tag);
                    if (particle != null)
                    {
                        InstantiateParticle(hit, particle);
                    }
                    // All rays in one shot share the same Time.time, so a multi-ray shot plays at
                    // most one hit sound.
                    if (Time.time > lastTimePlayedHit)
                    {
                        lastTimePlayedHit = Time.time + 0.3f;
                        TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectHitAudio(hit.collider.tag), hit.point, 1f, hit.transform, 1.6f);
                    }
                    TPSA_Damage damage = new TPSA_Damage();
                    damage.hit = hit;
                    damage.collider = hit.collider;
                    damage.ray = ray;
                    damage.Damage = CurrentSelectedWeapon.Damage;
                    damage.Power = CurrentSelectedWeapon.Power;
                    //send damage to object...
                    hit.collider.SendMessageUpwards("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);
                    particle = null;
                }
            }
        }
    }

    void PhysicsFire()
    {
        // Spawns the weapon's projectile at PhysicsFireObjectPosition with a damage packet that
        // has no hit or collider yet. It then switches the projectile's physics on and records it
        // for FixedUpdate to push. The prefab needs TPSA_PhysicsFireObject, Rigidbody and Collider
        // components.
        if (CurrentSelectedWeapon.PhysicsFireObject != null && CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
        {
            // Damage information...
            TPSA_Damage damage = new TPSA_Damage();
            damage.hit = new RaycastHit();
            damage.collider = null;
            damage.ray = new Ray();
            damage.Damage = CurrentSelectedWeapon.Damage;
            damage.Power = CurrentSelectedWeapon.Power;

            RaycastHit hit;
            Ray ray = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy),0f));
            Physics.Raycast(ray, out hit, CurrentSelectedWeapon.ShootRange);
            GameObject projectile = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
            TPSA_PhysicsFireObject fireObjectScript = projectile.GetComponent<TPSA_PhysicsFireObject>();
            fireObjectScript.DamageInformation = damage;
            Rigidbody rg = projectile.GetComponent<Rigidbody>();
            rg.isKinematic = false;
            rg.GetComponent<Collider>().isTrigger = false;

            physicsObject = projectile;
        }
    }

    void TrajectoryFire()
    {
        // Works like PhysicsFire but launches only once: it applies a single impulse from
        // PController.GetStartingVelocity, and FixedUpdate never pushes this projectile.
        TPSA_Damage damage = new TPSA_Damage();
        damage.hit = new RaycastHit();
        damage.collider = null;
        damage.ray = new Ray();
        damage.Damage = CurrentSelectedWeapon.Damage;
        damage.Power = CurrentSelectedWeapon.Power;
         
        
        GameObject projectile = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
        TPSA_PhysicsFireObject fireObjectScript = projectile.GetComponent<TPSA_PhysicsFireObject>();
        fireObjectScript.DamageInformation = damage;
        Rigidbody rg = projectile.GetComponent<Rigidbody>();
        rg.isKinematic = false;
        rg.GetComponent<Collider>().isTrigger = false;
        // Zeroing the velocity first makes the launch depend only on the impulse.
        rg.velocity = Vector3.zero;
        
        rg.AddForce(PController.GetStartingVelocity(), ForceMode.Impulse);
    }
}
