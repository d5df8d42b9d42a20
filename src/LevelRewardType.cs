/*
 * Level reward kinds numbered one to eight, so the default zero has no name.
 */
using UnityEngine;

public enum LevelRewardType
{
	Coins = 1,
	Skulls = 2,
	Grenade = 3,
	FastReload = 4,
	Defibrilator = 5,
	BulletsNormal = 6,
	BulletsPiercing = 7,
	BulletsExplo = 8
}
