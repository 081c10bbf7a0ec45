public enum ENEMY_TYPE
{
	ENEMY_SOLDIER = 0
};

/// <summary>
/// The member names also form PlayerPrefs keys through ToString, so renaming a member changes which
/// saved purchase is read.
/// </summary>
public enum GUN_TYPE
{
	M4A1 = 0,
	SNIPER = 1,
	AK47 = 2,
	SNIPERHIDDEN = 3,
	HKGUN = 4,
	M9GUN = 5
};
