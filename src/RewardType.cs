/*
 * Reward kinds take zero to eight, while clothing, weapon, no-ads and endless-energy sit at fixed
 * high values.
 */
using UnityEngine;

public enum RewardType 
{
	Coins,
	Skulls,
	Grenade,
	FastReload,
	Multicoins,
	Defibrilator,
	BulletsNormal,
	BulletsExplo,
	BulletsPiercing,

	Clothing = 666,
	Weapon = 667,

	NoAds = 777,
	EndlessEnergy = 778
}
