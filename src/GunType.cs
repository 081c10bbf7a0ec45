public enum ENEMY_TYPE
{
	ENEMY_SOLDIER = 0
};

public enum GUN_TYPE
{
	M4A1 = 0,
	SNIPER = 1,
	AK47 = 2,
	SNIPERHIDDEN = 3,
	HKGUN = 4,
	M9GUN = 5
};
