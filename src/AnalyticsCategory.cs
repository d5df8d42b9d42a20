/*
 * Enumerates analytics event categories: purchases and upgrades split by the currency used, plus
 * monetization, run, screen and tutorial events.
 */
using UnityEngine; 

public enum AnalyticsCategory
{
	BuyWeaponMoney, BuyWeaponCrystals,
	BuyAmmoMoney, BuyAmmoCrystals,
	BuySupportMoney, BuySupportCrystals,
	BuyClothingCrystals,
	BuyChestCrystals,
	UpgradeWeaponMoney, UpgradeWeaponCrystals,
	UpgradePowerupMoney, UpgradePowerupCrystals,
	Monetization,
	BeginRun, BossFight,
	Death, Screen, FirstOpen, 
	Tutorial
}
