/*
 * Declares serializable settings types used by the weapon code. Two enums say how a weapon fires
 * and which bullet type it uses, and each is wrapped in a class so it reads as TPSA_FireType.Type
 * or TPSA_BulletType.Type. TPSA_WeaponConfig holds each weapon's inspector settings.
 */
using System;
using UnityEngine;

/// <summary>
/// Class to hold the Type of Fire of a weapon
/// </summary>
[System.Serializable]
public class TPSA_FireType
{
    public enum Type 
    {
        None,
        Raycast,
        Physics,
        Trajectory
    };
}


/// <summary>
/// Class to hold the Type of Bullets
/// </summary>
[System.Serializable]
public class TPSA_BulletType
{
    public enum Type
    {
        /// <summary>
        /// The player GUI hides the ammo counter for a weapon of type None, and TPSA_MeleeWeapon
        /// casts its melee line only for this type.
        /// </summary>
        None,
        Pistol,
        AK47,
        UMP45,
        M4A1,
        Sniper,
        Shotgun,
        RocketLauncher,
        Grenade
    };
}

/// <summary>
/// Class to hold the available Weapon settings
/// </summary>
[System.Serializable]
public class TPSA_WeaponConfig
{
    public string Name = "9mm";
    public int WeaponId;
    public TPSA_BulletType.Type BulletType;
    public TPSA_FireType.Type FireType;
    public Transform Weapon;
    public GameObject WeaponGM;
    public bool HasWeapon;
    public bool IsSelected;
    public bool UseScope;

    /// <summary>
    /// MaxBullets is the magazine size. The HUD shows BulletsLeft over BulletBoxCount * MaxBullets,
    /// so the defaults of 7 and 1 read "n / 7".
    /// </summary>
    public int MaxBullets = 7;
    public int BulletsLeft;
    public int BulletPerShot = 1;
    [HideInInspector]
    public int BulletBoxCount = 1;

    public float ShootTimeout = .25f;    
    public float Power;
    public float Damage;
    public float Accuracy;
    public float ShootRange;
    public float FovWhileInScope = 10;
    public float CapsuleForce;

    public Transform LeftHandIK;
    public Quaternion RightHandRotationAdjust;

    public AudioClip ShootSound;
    public AudioClip ReloadSound;
    public AudioClip NoBulletsSound;

    public GameObject Capsule;
    public Transform CapsulePosition;

    public GameObject MuzzleFlash;
    public Transform MuzzleFlashPosition;

    public GameObject PhysicsFireObject;
    public Transform PhysicsFireObjectPosition;

    /// <summary>
    /// TPSA_MeleeWeapon casts between these two points. It requires the start point, and it runs
    /// only when BulletType is None.
    /// </summary>
    public Transform MeleeRayStartPoint;
    public Transform MeleeRayEndPoint;

    public Texture Crosshair;
    public Texture Scope;
    /// <summary>
    /// The HUD shows this as the weapon icon. When it is null, both the icon and the ammo text are
    /// hidden.
    /// </summary>
    public Texture WeaponGUI;
}
