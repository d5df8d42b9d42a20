/*
 * Switches the shop tabs and holds static purchase routines for weapons, support items, ammo,
 * clothing and powerups. Routines ending in S pay with skulls through TryToSpendSkulls, and those
 * ending in C pay with coins through TryToSpend. Each one spends first and changes PlayerInfo only
 * if spending succeeds, then logs an analytics event and returns whether the purchase happened.
 * Prices and pack sizes come from DWShopInfo.
 */
using UnityEngine;

public sealed class DWShopController : MonoBehaviour
{
    [SerializeField]
    private WeaponStats weaponStats;
    public WeaponStats WeaponStats { get { return weaponStats; } }

    /// <summary>
    /// Positions in tabs, used by SetTab and backFromGameTabIndex.
    /// </summary>
    public const int WEAPON_TAB_INDEX = 0;
    public const int SUPPORT_TAB_INDEX = 1;
    public const int AMMO_TAB_INDEX = 2;
    public const int POWERUP_TAB_INDEX = 3;
    public const int COINS_TAB_INDEX = 4;
    public const int CLOTHING_TAB_INDEX = 5;

    public DWShopTab[] tabs;
    public DWItemView[] allItems;

    /// <summary>
    /// -1 means no tab has been shown yet, so the first SetTab hides nothing.
    /// </summary>
    private int currentTab = -1;

    /// <summary>
    /// The tab to open on the next Init. It is reset to 0 right after use, so later openings start
    /// at the first tab.
    /// </summary>
    public static int backFromGameTabIndex = 0;

    public void SetTab(int index)
    {
        if (currentTab == index)
            return;

        // The range check lets the initial -1 pass. The new index itself is not checked.
        if (currentTab >= 0 && currentTab < tabs.Length)
            tabs[currentTab].Hide();

        currentTab = index;

        tabs[index].Show();
    }

    public void Init()
    {
        // Forcing currentTab to 0 makes SetTab hide tab 0 before showing the requested tab. When
        // the request is 0, SetTab shows tab 0, or does nothing if tab 0 is already current.
        if (backFromGameTabIndex != 0)
            currentTab = 0;
        SetTab(backFromGameTabIndex);
        backFromGameTabIndex = 0;
        
        for (int i = 0; i < tabs.Length; i++)
            tabs[i].Init();

        for (int i = 0; i < allItems.Length; i++)
            allItems[i].Init();
    }


    public static bool TryBuyingWeaponS(WeaponType wType, int upgradeLevel = -1)
    {
        // The default target is the next level. For example, level 2 targets 3 and pays
        // weaponPriceSkull[w][2], because prices are indexed by target level minus one. An
        // explicit target may skip levels but may not exceed GetWeaponLevelMax.
        if (upgradeLevel == -1)
            upgradeLevel = PlayerInfo.GetWeaponLevel(wType) + 1;
        if (PlayerInfo.GetWeaponLevel(wType) >= upgradeLevel)
            return false;

        if (PlayerInfo.GetWeaponLevelMax(wType) < upgradeLevel)
            return false;

        if (PlayerInfo.TryToSpendSkulls(DWShopInfo.weaponPriceSkull[wType][upgradeLevel - 1]))
        {
            PlayerInfo.UpgradeWeapon(wType, upgradeLevel, false);
            PlayerInfo.Save();
            // Target level 1 is logged as buying the weapon, and higher levels as upgrades tagged
            // "_<level>".
            if (upgradeLevel == 1)
                AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyWeaponCrystals, wType.ToString());
            else
                AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.UpgradeWeaponCrystals, wType.ToString() + "_" + upgradeLevel);
            return true;
        }

        return false;
    }

    public static bool TryBuyingSupportS(SupportType sType, int amount)
    {
        // The price scales with amount. A SupportType not listed in the switch still spends and
        // logs, but adds nothing and skips Save.
        if (PlayerInfo.TryToSpendSkulls(amount * DWShopInfo.supportPriceSkull[sType]))
        {
            switch (sType)
            {
                case SupportType.Defibrilator:
                    PlayerInfo.defibrilatorAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.FastReload:
                    PlayerInfo.fastReloadAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Grenade:
                    PlayerInfo.grenadeAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Multicoins:
                    PlayerInfo.multicoinsAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Molotov:
                    PlayerInfo.molotovAmount += amount;
                    PlayerInfo.Save();
                    break;
            }
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuySupportCrystals, sType.ToString());
            return true;
        }

        return false;
    }

    public static bool TryBuyingAmmoS(BulletType bType, int amount)
    {
        if (PlayerInfo.TryToSpendSkulls(DWShopInfo.bulletPriceSkull[bType] * amount))
        {
            // After paying per pack, amount becomes units. For example, 2 packs of a 50-unit type
            // add 100 bullets.
            amount *= DWShopInfo.bulletAmountInPack[bType];
            switch (bType)
            {
                case BulletType.Basic:
                case BulletType.BasicPack:
                    PlayerInfo.bulletsNormal += amount;
                    break;

                case BulletType.Explo:
                case BulletType.ExploPack:
                    PlayerInfo.bulletsExplo += amount;
                    break;

                case BulletType.Piercing:
                case BulletType.PiercingPack:
                    PlayerInfo.bulletsPiercing += amount;
                    break;
                case BulletType.Unlimited:
                    // Unlimited adds infinite-ammo time once, whatever the amount and pack size.
                    DWSupportManager.AddInfiniteAmmoTime();
                    break;
            }
            PlayerInfo.Save();
            DWUIUpdater.UpdateBullets();
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyAmmoCrystals, bType.ToString());
            return true;
        }

        return false;
    }

    public static bool TryBuyingClothingS(ClothingType cType)
    {
        if (PlayerInfo.TryToSpendSkulls(DWShopInfo.clothingPriceSkull[cType]))
        {
            // The enum value is passed as the outfit index.
            PlayerInfo.UnlockOutfit((int)cType);
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyClothingCrystals, cType.ToString());
            return true;
        }

        return false;
    }

    public static bool TryBuyingWeaponC(WeaponType wType)
    {
        int upgradeLevel;
        // Coin upgrades stop one level below GetWeaponLevelMax. With a max of 5, level 4 is
        // refused here, while TryBuyingWeaponS can reach 5. The price array is indexed by the
        // current level.
        if ((upgradeLevel = PlayerInfo.GetWeaponLevel(wType)) >= PlayerInfo.GetWeaponLevelMax(wType) - 1) 
            return false;

        if (PlayerInfo.TryToSpend(DWShopInfo.weaponPriceNormal[wType][upgradeLevel]))
        {
            // Passes true, whereas the skull path passes false to UpgradeWeapon.
            PlayerInfo.UpgradeWeapon(wType, upgradeLevel + 1, true);
            PlayerInfo.Save();
            if (upgradeLevel == 0)
                AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyWeaponMoney, wType.ToString());
            else
                AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.UpgradeWeaponMoney, wType.ToString() + "_" + (upgradeLevel + 1));
            return true;
        }

        return false;
    }

    public static bool TryBuyingSupportC(SupportType sType, int amount)
    {
        // Same handling as TryBuyingSupportS, paid in coins.
        if (PlayerInfo.TryToSpend(amount * DWShopInfo.supportPriceNormal[sType]))
        {
            switch (sType)
            {
                case SupportType.Defibrilator:
                    PlayerInfo.defibrilatorAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.FastReload:
                    PlayerInfo.fastReloadAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Grenade:
                    PlayerInfo.grenadeAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Multicoins:
                    PlayerInfo.multicoinsAmount += amount;
                    PlayerInfo.Save();
                    break;
                case SupportType.Molotov:
                    PlayerInfo.molotovAmount += amount;
                    PlayerInfo.Save();
                    break;
            }

            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuySupportMoney, sType.ToString());
            return true;
        }

        return false;
    }

    public static bool TryBuyingAmmoC(BulletType bType, int amount)
    {
        if (PlayerInfo.TryToSpend(DWShopInfo.bulletPriceNormal[bType] * amount))
        {
            // Same pack-to-unit conversion as TryBuyingAmmoS, paid in coins.
            amount *= DWShopInfo.bulletAmountInPack[bType];
            switch (bType)
            {
                case BulletType.Basic:
                case BulletType.BasicPack:
                    PlayerInfo.bulletsNormal += amount;
                    break;

                case BulletType.Explo:
                case BulletType.ExploPack:
                    PlayerInfo.bulletsExplo += amount;
                    break;

                case BulletType.Piercing:
                case BulletType.PiercingPack:
                    PlayerInfo.bulletsPiercing += amount;
                    break;
                case BulletType.Unlimited:
                    DWSupportManager.AddInfiniteAmmoTime();
                    break;
            }
            PlayerInfo.Save();
            DWUIUpdater.UpdateBullets();
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyAmmoMoney, bType.ToString());
            return true;
        }

        return false;
    }


    public static bool TryBuyingPowerupS(PowerupType pwType, int upgradeLevel = -1)
    {
        if (upgradeLevel == -1)
            upgradeLevel = PlayerInfo.GetPowerupLevel(pwType) + 1;
        if (PlayerInfo.GetPowerupLevel(pwType) >= upgradeLevel)
            return false;

        if (PlayerInfo.GetPowerupLevelMax(pwType) < upgradeLevel)
            return false;

        // Prices are indexed by target level minus one, as for weapons. Both Save and
        // SavePowerupLevels run after the level changes.
        if (PlayerInfo.TryToSpendSkulls(DWShopInfo.powerupPriceSkull[pwType][upgradeLevel - 1]))
        {
            PlayerInfo.SetPowerupLevel(pwType, upgradeLevel, false);
            PlayerInfo.Save();
            PlayerInfo.SavePowerupLevels();
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.UpgradePowerupCrystals, pwType + "_" + upgradeLevel);
            return true;
        }

        return false;
    }

    public static bool TryBuyingPowerupC(PowerupType pwType)
    {
        int pwLevel = PlayerInfo.GetPowerupLevel(pwType);
        // The coin path stops one level below GetPowerupLevelMax and charges the same
        // powerupPriceNormal amount at every level.
        int maxLevel = PlayerInfo.GetPowerupLevelMax(pwType) - 1;
        if (pwLevel >= maxLevel)
            return false;

        if (PlayerInfo.TryToSpend(DWShopInfo.powerupPriceNormal[pwType]))
        {
            PlayerInfo.SetPowerupLevel(pwType, pwLevel + 1, true);
            PlayerInfo.Save();
            PlayerInfo.SavePowerupLevels();
            AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.UpgradePowerupMoney, pwType + "_" + (pwLevel + 1));
            return true;
        }

        return false;
    }

    public void BuyCoins(int unibillCoinPackID) 
    {
    }
}
