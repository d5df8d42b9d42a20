/// <summary>
/// Sends gameplay events to Google Universal Analytics through sendEventHit, each with an
/// AnalyticsCategory name as category, an action string, and a comma-joined context string built
/// from PlayerInfo, DWEquipmentManager and DWChapters. Purchases, monetization and screen views
/// attach wealth, last unlocked chapter and character level. Run starts, boss fights and deaths
/// attach wealth, level and equipped slots instead. First-open and tutorial events send a null
/// context. The numeric argument is -1 in every call except death, which passes the time of death.
/// </summary>
public static class AnalyticsManager
{

	public static void Test()
	{

    }

    /***** LOG ACTIONS *****/

    public static void LogAnalyticsActionBuy(AnalyticsCategory category, string item)
    {
        // The pieces are joined with commas, so the context reads like
        // "Money:120,Crystals:5,Chapter:3,CharacterLevel:7".
        string wealthInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetLastUnlockedChapter() + "," + AnalyticsManager.GetPlayerLevel();
        // category.ToString() yields the enum member's name, which becomes the event category.
        GoogleUniversalAnalytics.Instance.sendEventHit(category.ToString(), item, wealthInfo, -1);
    }

    public static void LogAnalyticsActionMonetization(string monetizationName)
    {
        //Log Monetization
        string wealthInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetLastUnlockedChapter() + "," + AnalyticsManager.GetPlayerLevel();
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.Monetization.ToString(), monetizationName, wealthInfo, -1);
    }

    public static void LogAnalyticsActionBeginRun(string chapterName)
    {
		//Log Begin Run
        string playerInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetPlayerLevel() + "," + AnalyticsManager.GetPlayerEquipment();
		GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.BeginRun.ToString(), chapterName, playerInfo, -1);
    }

    public static void LogAnalyticsActionBossFight(int chapterNumber)
    {
		//Log Boss
        string itemName = "Boss_" + chapterNumber;
        string playerInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetPlayerLevel() + "," + AnalyticsManager.GetPlayerEquipment();
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.BossFight.ToString(), itemName, playerInfo, -1);
    }

    public static void LogAnalyticsActionDeath(string placeOfDeath, int timeOfDeath)
    {
        // The time of death appears twice: as text at the end of the context and as the numeric
        // event value.
        string playerInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetPlayerLevel() + "," + AnalyticsManager.GetPlayerEquipment() + ",TimeOfDeath:" + timeOfDeath;
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.Death.ToString(), placeOfDeath, playerInfo, timeOfDeath);
    }

    public static void LogAnalyticsActionFirstOpen()
    {
        // No player context is attached, so the third argument is null.
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.FirstOpen.ToString(), "First Open", null, -1);
    }

    public static void LogAnalyticsActionTutorialStep(string step)
    {
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.Tutorial.ToString(), step, null, -1);
    }

    public static void LogAnalyticsActionScreen(GSMenuManager.MenuPanelType menuPanel)
    { 
        // An empty name marks a panel type that has no case below.
        string panelName = string.Empty;

        switch (menuPanel)
        {
            case GSMenuManager.MenuPanelType.Main:
                panelName = "MainMenu";
                break;

            case GSMenuManager.MenuPanelType.Equipment:
                panelName = "Equipment";
                break;

            case GSMenuManager.MenuPanelType.Map:
                panelName = "Map";
                break;

            case GSMenuManager.MenuPanelType.Shop:
                panelName = "Shop";
                break;
        }

        // Panel types outside the four cases return here and send nothing.
        if (panelName == string.Empty)
            return;

        string wealthInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetLastUnlockedChapter() + "," + AnalyticsManager.GetPlayerLevel();
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.Screen.ToString(), panelName, wealthInfo, -1);
    }

    public static void LogAnalyticsActionScreen(GSPopup.Type popupPanel)
    {
        string panelName = string.Empty;

        // Only the LevelUp and SpecialOffers popups are reported; every other popup type falls
        // through to the early return.
        switch (popupPanel)
        {
            case GSPopup.Type.LevelUp:
                panelName = "LevelPopup";
                break;
            case GSPopup.Type.SpecialOffers:
                panelName = "SpecialOffers";
                break;
        }

        if (panelName == string.Empty)
            return;

        string wealthInfo = AnalyticsManager.GetPlayerWealth() + "," + AnalyticsManager.GetLastUnlockedChapter() + "," + AnalyticsManager.GetPlayerLevel();
        GoogleUniversalAnalytics.Instance.sendEventHit(AnalyticsCategory.Screen.ToString(), panelName, wealthInfo, -1);
    }
    /***** UTILS METHODS *****/

    static string GetPlayerWealth()
    {
        string playerWealth = string.Empty;

        // Coins and Diamonds are reported under the labels Money and Crystals, e.g.
        // "Money:120,Crystals:5" with no trailing comma.
        playerWealth += "Money:" + PlayerInfo.Coins + ",";
        playerWealth += "Crystals:" + PlayerInfo.Diamonds;

        return playerWealth;
    }

    static string GetPlayerSupports()
    {
        string supportsString = string.Empty;

        // The four counts are written as fixed labels in a fixed order, comma-separated, with no
        // comma after the last.
        supportsString += "Meteors:" + PlayerInfo.grenadeAmount + ",";
        supportsString += "PowerPunches:" + PlayerInfo.molotovAmount + ",";
        supportsString += "NoOverheats:" + PlayerInfo.fastReloadAmount + ",";
        supportsString += "Medpacks:" + PlayerInfo.defibrilatorAmount;

        return supportsString;
    }

    static string GetPlayerWeapons()
    {
        string weaponsString = string.Empty;
        
        // Walks every WeaponType below END and keeps only levels above zero, e.g. two weapons at
        // levels 2 and 3 give "NameA:2,NameB:3,".
        for (int i = 0; i < (int)WeaponType.END; i++)
        {
            int upgradeLevel = PlayerInfo.GetWeaponLevel((WeaponType)i);

            if (upgradeLevel <= 0)
                continue;

            weaponsString += (WeaponType)i + ":" + upgradeLevel + ",";
        }

        // Drops the trailing comma left by the loop.
        weaponsString = weaponsString.Substring(0, weaponsString.Length - 1); //Remove last char

        return weaponsString;
    }

    static string GetPlayerAmmo()
    {
        string ammosString = string.Empty;

        ammosString += "NormalBullets:" + PlayerInfo.GetAmmoAmount(BulletType.Basic, true) + ",";
        ammosString += "PiercingBullets:" + PlayerInfo.GetAmmoAmount(BulletType.Piercing, true) + ",";
        ammosString += "ExploBullets:" + PlayerInfo.GetAmmoAmount(BulletType.Explo, true) + ",";
        ammosString += "Unlimited:";
        // Reports "true" only while the infinite-ammo time left is strictly positive.
        ammosString += DWSupportManager.GetInfiniteAmmoRemainingTime() > System.TimeSpan.Zero ? "true" : "false";

        return ammosString;
    }

    static string GetPlayerClothings()
    {
        // Outfits are joined with ';' rather than ',', under a single "Clothings:" prefix.
        string clothingString = "Clothings:";

        for (int i = 0; i < PlayerInfo.unlockedOutfits.Length; i++)
        {
            if(PlayerInfo.unlockedOutfits [i])
                clothingString += (ClothingType)i + ";";
        }
        // Removes the final ';'; with no outfit unlocked it removes the ':' instead, leaving
        // "Clothings".
        clothingString = clothingString.Substring(0, clothingString.Length - 1); //Remove last char

        return clothingString;
    }

    static string GetPlayerPowerups()
    {
        string powerupsString = string.Empty;

        // Unlike weapons, every powerup type is listed, including those at level 0.
        for (int i = 0; i < (int)PowerupType.END; i++)
        {
            int upgradeLevel = PlayerInfo.GetPowerupLevel((PowerupType)i);
            powerupsString += (PowerupType)i + ":" + upgradeLevel + ",";
        }

        powerupsString = powerupsString.Substring(0, powerupsString.Length - 1); //Remove last char

        return powerupsString;
    }

    static string GetPlayerEquipment()
    {
        string equipmentString = string.Empty;

        // Each slot value is written through its ToString form, comma-separated, with Clothing
        // last and no trailing comma.
        equipmentString += "FirstWeapon:" + DWEquipmentManager.firstWeaponSlot + ",";
        equipmentString += "SecondWeapon:" + DWEquipmentManager.secondWeaponSlot + ",";
        equipmentString += "Ammo:" + DWEquipmentManager.bulletSlot + ",";
        equipmentString += "FirstSupport:" + DWEquipmentManager.firstSupportSlot + ",";
        equipmentString += "SecondSupport:" + DWEquipmentManager.secondSupportSlot + ",";
        equipmentString += "Clothing:" + DWEquipmentManager.equippedClothing;

        return equipmentString;
    }

    static string GetLastUnlockedChapter()
    { 
        // The value of GetLastUnlockedStage is reported under the "Chapter:" label.
        int chapterIndex = DWChapters.GetLastUnlockedStage();
        return "Chapter:" + chapterIndex;
    }

    static string GetPlayerLevel()
    {
        return "CharacterLevel:" + PlayerInfo.Level;
    }
}
