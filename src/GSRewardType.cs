/*
 * Enumerates reward kinds; END equals fourteen, the count of kinds declared before it.
 */
using UnityEngine;

public enum GSRewardType
{
	Coins,
	Crystals,
	BulletsRegular,
	BulletsPiercing,
	BulletsExplo,
	Rocket,
	Wave,
	Medpack,
	NoOverheating,
	Weapon,
	Clothing,
	Energy,
	NoAds,
	EndlessEnergy,
	END
}
