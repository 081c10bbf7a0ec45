/*
 * Holds the game's shared state as static fields that scripts read and write directly. These
 * include player health, score, kills, pause and game-over flags, the level clock, reload counts,
 * damage factors and gun prices. It also names the PlayerPrefs keys used to save unlocks,
 * currency, sound settings and best score. GetGuns builds the gun availability for levels 1 to 3
 * from fixed values and saved purchases. Static fields keep their values across scene loads, so a
 * new level must set the ones it depends on.
 */
using UnityEngine;
using System.Collections.Generic;
public class Constants : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class fills this field; GetGuns returns a new dictionary on each call.
    /// </summary>
    public static Dictionary<int, Dictionary<GUN_TYPE, int>> LevelGunsDictionary;
    /// <summary>
    /// Shared health that enemy soldiers lower directly; EnemySoldierTowers subtracts
    /// SoldierBulletHitPlayerHealthFactor per hit.
    /// </summary>
    public static float PlayerHealth;
    public static float Score;
	public static string GAME_PACKAGE_NAME = "com.example.desert.sniper.action.battle";
    public static int TargetNoOfLevelEnemies;
    public static int NoOfEnemiesDestroyed;
    public static float ENEMY_SOLDIER_SCORE = 300f;
	public static int selectedLevel = 1;
    public static float EnemyHealth = 25f;
    public static float playerTotalHealth = 99f;
    /// <summary>
    /// EnemySoldierTowers copies this into each soldier's starting health when the component is
    /// created.
    /// </summary>
    public static float SoldierHealth = 0;
    public static float TimeForWave = 120f;
    public static float M4GunReload = 24;
    public static float AK47GunReload = 15;
	public static float SniperGunReload = 1;
	public static float SniperGunFired = 8;
    public static float M9GunReload = 12;
    public static float HKGunReload = 18;
    public static float playerHealthFactor = 4.0f;

    public static bool isDied = false;
    public static int nextFiringSoldierIndex = 0;
    public static bool isGameOver = false;
    public static bool IsLevelCompleted = false;
    public static bool isGamePaused = false;
    public static bool isGameSlow = false;
    public static bool isGameZoom = false;
    public static int levelid = 1;
	public static int LevelCount = 0;
	public static int WaveMaxCount = 5;

   public static bool EndPointCheck = false;
    public static bool SuicideCheck = false;
    public static string PLAY_FIRST_TIME = "play_first_time";
    public static bool wheelRotating = true;
    public static bool isLevel5 = false;
    public static bool isLevel6 = false;
    public static int WaveCount = 0;
    
    /// <summary>
    /// TimeManagerScript shows the clock only while this is true, and counts it down only while
    /// isTimeLevel is also true.
    /// </summary>
    public static bool NowlevelStarted = false;
    public static bool islevelAnim = false;
    public static bool ShakeTime = false;
    public static bool isTimeLevel = true;
    public static bool SuicideCheckNew = false;

    /// <summary>
    /// Seconds left on the level clock; there is no initializer, so it is 0 until a level sets it.
    /// </summary>
    public static float targetTime;
    public static bool isHorseMoving = false;
    public static bool isHorseAnimatingJumporRearUp = false;
    public static bool isStandAnimRunning = false;
    public static bool isThirdPerson = false;

	public static string BEST_SCORE = "best_score";

    public static int GunCount = 1;
    /// <summary>
    /// Key for the number of unlocked levels; ChangeMissionScript uses it to enable level buttons
    /// and to pick the scene the play icon loads.
    /// </summary>
    public static string PLAYER_PREF_LEVELS_UNLOCKED = "levels_unlocked";
    public static string PLAYER_PREF_GUNS_UNLOCKED = "guns_unlocked";
    public static string PLAYER_PREF_SUBLEVELS_UNLOCKED = "sub_levels_unlocked";

    public static string PLAYER_PREF_CURRENCY = "set_currency_value";
    /// <summary>
    /// Read once when the class is first used, so later writes to this PlayerPrefs key are not seen
    /// here unless Currency is assigned again.
    /// </summary>
    public static int Currency = PlayerPrefs.GetInt(PLAYER_PREF_CURRENCY);
    public static string PLAYER_PREF_TRAINING = "level_training";
	public static int TrainingSoldier = 1;
	public static string MISSION1WAVECOUNT = "mission1_wavecount";
	public static string MISSION2WAVECOUNT = "mission2_wavecount";
	public static string MISSION3WAVECOUNT = "mission3_wavecount";
	public static int Mission1WaveCount = 0;
	public static int Mission2WaveCount = 0;
	public static int Mission3WaveCount = 0;

    /// <summary>
    /// The enum name is appended, giving the key "Level2_HKGUN".
    /// </summary>
    public static string PLAYER_PREF_GUNS_LEVEL2_HK = "Level2_" + GUN_TYPE.HKGUN.ToString();
	public static int HKGunPrice = 2500;
	public static int M4A1GunPrice = 4000;
	public static int SniperGunPrice = 5000;

    /// <summary>
    /// Keys become "Level3_M4A1" and "Level3_SNIPER".
    /// </summary>
    public static string PLAYER_PREF_GUNS_LEVEL3_M4A1 = "Level3_" + GUN_TYPE.M4A1.ToString();
    public static string PLAYER_PREF_GUNS_LEVEL3_SNIPER = "Level3_" + GUN_TYPE.SNIPER.ToString();
	
	public static string GAME_SOUNDS = "game_sound";
	
	public static string GAME_MUSIC = "game_music";
	
	public static string RATE = "rate";

    /// <summary>
    /// Health taken from the player each time an enemy soldier's fire timer toggles.
    /// </summary>
    public static float SoldierBulletHitPlayerHealthFactor = 1f;
	public static float PlayerBulletFactorSniperGun = 10f;
	public static float PlayerBulletFactorM4A1Gun = 2f;
    public static float PlayerBulletFactorAK47Gun = 3f;
    public static float PlayerBulletFactorM9 = 1f;
    public static float PlayerBulletFactorHK = 4f;

    public static GUN_TYPE CurrentGunType = GUN_TYPE.M4A1;
    /// <summary>
    /// Maps each level number to a table of gun flags. AK47 and M9GUN are fixed at 1 in every level
    /// and M4A1 and SNIPER at 0 in levels 1 and 2. The other flags come from saved purchase keys,
    /// which read 0 until something is stored. For example, after 1 is saved under Level2_HKGUN,
    /// HKGUN is 1 in levels 2 and 3 but stays 0 in level 1.
    /// </summary>
    public static Dictionary<int, Dictionary<GUN_TYPE, int>> GetGuns()
    {
        Dictionary<int, Dictionary<GUN_TYPE, int>> _dict_guns = new Dictionary<int, Dictionary<GUN_TYPE, int>>();
        Dictionary<GUN_TYPE, int> _dict_level_1 = new Dictionary<GUN_TYPE, int>();
        _dict_level_1.Add(GUN_TYPE.AK47, 1);

        _dict_level_1.Add(GUN_TYPE.M9GUN, 1);
        _dict_level_1.Add(GUN_TYPE.HKGUN, 0);
        _dict_level_1.Add(GUN_TYPE.M4A1, 0);
		_dict_level_1.Add(GUN_TYPE.SNIPER, 0);

        Dictionary<GUN_TYPE, int> _dict_level_2 = new Dictionary<GUN_TYPE, int>();
        _dict_level_2.Add(GUN_TYPE.HKGUN, PlayerPrefs.GetInt(PLAYER_PREF_GUNS_LEVEL2_HK));
        _dict_level_2.Add(GUN_TYPE.M9GUN, 1);
        _dict_level_2.Add(GUN_TYPE.AK47, 1);
        _dict_level_2.Add(GUN_TYPE.M4A1, 0);
		_dict_level_2.Add(GUN_TYPE.SNIPER, 0);

        Dictionary<GUN_TYPE, int> _dict_level_3 = new Dictionary<GUN_TYPE, int>();
        _dict_level_3.Add(GUN_TYPE.M4A1, PlayerPrefs.GetInt(PLAYER_PREF_GUNS_LEVEL3_M4A1));
        _dict_level_3.Add(GUN_TYPE.SNIPER, PlayerPrefs.GetInt(PLAYER_PREF_GUNS_LEVEL3_SNIPER));
        _dict_level_3.Add(GUN_TYPE.HKGUN, PlayerPrefs.GetInt(PLAYER_PREF_GUNS_LEVEL2_HK));
        _dict_level_3.Add(GUN_TYPE.M9GUN, 1);
        _dict_level_3.Add(GUN_TYPE.AK47, 1);

        // Only keys 1, 2 and 3 exist, so using the indexer with any other level number throws
        // KeyNotFoundException.
        _dict_guns.Add(1, _dict_level_1);
        _dict_guns.Add(2, _dict_level_2);
        _dict_guns.Add(3, _dict_level_3);
        return _dict_guns;
    }
	public static int LevelCompletedKills = 0;
	public static int LevelCompletedHeadShots = 0;
	public static int LevelCompletionAccuracy = 0;
	public static int LevelCompletionCurrency = 0;
	public static int MissionCompletedKills = 0;
	public static int MissionCompletedHeadShots = 0;
	public static int MissionCompletionAccuracy = 0;
	public static int MissionCompletionCurrency = 0;
}
