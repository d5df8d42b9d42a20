/*
 * Enumerates clothing perks, with three shield strengths declared after the stat perks.
 */
using UnityEngine;

public enum ClothingPerks
{
	Experience,
	Energy,
	Firarate,
	Cooler,
	Powerups,
	Regeneration,
	InfiniteAmmo,
	NoOverheating,
	Crystals,
	Damage,

	LightShield,
	MediumShield,
	HeavyShield
}
