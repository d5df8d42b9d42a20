/*
 * Holds damage, fire rate and clip size for each weapon upgrade level.
 */
using UnityEngine;

public struct DWWeaponShopStatSet
{
	public float damage;
	public float fireRate;
	public float clipSize;
}

public struct DWWeaponShopStats
{
	public DWWeaponShopStatSet[] upgradeLevels;
}
