/*
 * Drives one weapon card in the shop or in an equip popup. Init parses the weapon stats resource
 * once into a static cache, then lays out the card from the weapon's owned level: try, buy or
 * upgrade buttons, stars, prices, level requirement, an upgrade countdown and the equip label. The
 * click handlers buy, equip, unequip or start a try-out game, and Equip swaps slots so one weapon
 * never fills both, then saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SceneManagement;

public sealed class DWWeaponItemView : DWItemView {
    public DWShopController shopController;
    public WeaponType wType;
    public TextMesh weaponName;

    public GameObject tryButton;
    public GameObject equipButton;
    public TextMesh equipText;

    public GameObject upgradeStar2;
    public GameObject upgradeStar3;

    public Transform damageBar;
    public Transform firerateBar;
    public Transform clipSizeBar;

    public GameObject reqLevel;
    public TextMesh reqLevelText;

    public TextMesh buyUpgradeText;
    public TextMesh buyUpgradePremiumText;
    public TextMesh valueSkulls;
    public TextMesh valueNormal;
    public GameObject buyNormalGO;
    public GameObject buySkullsGO;

    public SpriteRenderer image;
    
    public DWUpdateTimerView upgradeCooldown;

    public DWEquipPopupView equipmentPopup;

    /// <summary>
    /// Shared by all cards and filled on the first Init; keyed by weapon type, with each entry
    /// holding per-level damage, fire rate and clip size.
    /// </summary>
    static Dictionary<WeaponType, DWWeaponShopStats> weaponStats;

    void BuyNormalClick() {
        // The level overlay is the gate for coin purchases; the card refreshes only when the
        // purchase succeeds.
        if(!reqLevel.activeSelf)
        {
            if (DWShopController.TryBuyingWeaponC(wType)) {
                Init();
            }
        }

    }

    void BuySpecialClick() {
        if (DWShopController.TryBuyingWeaponS(wType)) {
            Init();
        }
    }

    void TryClick() {
        DWMenuController.instance.loaderObj.SetActive(true);

        // The loader stays visible while the video plays; the callback starts try mode for any
        // result value.
        AdManager.ShowVideo(delegate (bool result)
        {
            StartTryMode();
        });
    }

    void StartTryMode() {
        // Before loading, the selected chapter is cleared, the tested weapon is recorded and the
        // return target is set to the shop's weapon tab; the Loader scene is then loaded with
        // levelToLoad set to Game.
        DWChapters.selectedChapter = null;
        TryModeInfo.tryModeActive = true;
        TryModeInfo.weaponTested = wType;
        DWMenuController.backFromGameTo = MenuPane.Shop;
        DWShopController.backFromGameTabIndex = DWShopController.WEAPON_TAB_INDEX;
        DWMenuController.instance.loaderObj.SetActive(true);
        DWGameLoader.levelToLoad = "Game";
        QualitySettings.shadowDistance = 100f;
        SceneManager.LoadScene("Loader");
    }

    void EquipClick() {
        if (equipmentPopup != null)
        {
            equipmentPopup.EquipClick((int)wType);
        }
        else {
            // The primary slot cannot be emptied: clicking an equipped primary only shows an
            // explanation.
            if (DWEquipmentManager.firstWeaponSlot == wType) {
                DWMenuController.instance.ShowInfoPopup(Lang.instance.primaryWepCantBeNone, Lang.instance.primaryWepCantBeNone_msg, Lang.instance.ok);
            } else if (DWEquipmentManager.secondWeaponSlot == wType) {
                DWEquipmentManager.EquipSecondWeapon(WeaponType.None);
            }else if (DWEquipmentManager.isSecondWeaponSlotEnabled() || DWEquipmentManager.isSecondWeaponSlotTimeEnabled()) {
                // Equip gets the answer later, true for the primary button; shopController.Init
                // below runs before that answer.
                DWMenuController.instance.ShowYesNoPopup(Equip, Lang.instance.which_slot_popup_title, Lang.instance.which_slot_popup_question, Lang.instance.primary_text, Lang.instance.secondary_text);
            }
                else {
                Equip(true);
            }
        }

        shopController.Init();
    }

    void Equip(bool primary) {
        if (primary) {
            // Swap example: with first = A and second = B, equipping B as primary clears first,
            // moves A to second, then sets B first.
            if (DWEquipmentManager.secondWeaponSlot == wType) {
                WeaponType temp = DWEquipmentManager.firstWeaponSlot;
                DWEquipmentManager.EquipFirstWeapon(WeaponType.None);
                DWEquipmentManager.EquipSecondWeapon(temp);
            }
            DWEquipmentManager.EquipFirstWeapon(wType);
        } else {
            if (DWEquipmentManager.firstWeaponSlot == wType) {
                WeaponType temp = DWEquipmentManager.secondWeaponSlot;
                DWEquipmentManager.EquipSecondWeapon(WeaponType.None);
                DWEquipmentManager.EquipFirstWeapon(temp);
            }
            DWEquipmentManager.EquipSecondWeapon(wType);
        }

        DWEquipmentManager.Save();
        PlayerPrefs.Save();

        AudioControl.instance.GearUp();
    }

    public override void Init() {
        if(weaponStats == null)
        {
            weaponStats = new Dictionary<WeaponType, DWWeaponShopStats>();

            TextAsset stats = Resources.Load<TextAsset>("weapon_stats");

            // Resource format: '#' separates weapons in WeaponType order, '*' separates upgrade
            // levels, and ':' separates damage, fire rate and clip size, so "10:2:30*12:2.5:30"
            // gives one weapon with two levels.
            string[] weaponLines = stats.text.Split('#');

            for (int i = 0; i < weaponLines.Length; i++)
            {

                string[] weaponUpgrades = weaponLines[i].Split('*');

                

                // This is a struct: the local is fully assigned through its array field, and the
                // later writes through the dictionary's copy land in the same array.
                DWWeaponShopStats ds;

                ds.upgradeLevels = new DWWeaponShopStatSet[weaponUpgrades.Length];
                weaponStats[(WeaponType)i] = ds;


                for (int j = 0; j < weaponUpgrades.Length; j++)
                {
                    string[] upgradeStats = weaponUpgrades[j].Split(':');

                    // Numbers are parsed with the invariant culture, so a dot is the decimal
                    // separator on every device.
                    weaponStats[(WeaponType)i].upgradeLevels[j].damage = float.Parse(upgradeStats[0], CultureInfo.InvariantCulture);
                    weaponStats[(WeaponType)i].upgradeLevels[j].fireRate = float.Parse(upgradeStats[1], CultureInfo.InvariantCulture);
                    weaponStats[(WeaponType)i].upgradeLevels[j].clipSize = float.Parse(upgradeStats[2], CultureInfo.InvariantCulture);

                }

            }
        }

        // Pending upgrades are resolved first so the level read below includes any that have
        // finished.
        PlayerInfo.CheckPendingWeaponUpgrades(false);

        if (wType == WeaponType.None) {
            return;
        }

        int currentLevel = PlayerInfo.GetWeaponLevel(wType);

        weaponName.text = Lang.instance.weaponNames[(int) wType];
        image.sprite = DWIconManager.instance.GetWeaponGraphic (wType);

        // Level 0 is unowned: try and buy. Levels 1 and 2 offer upgrades, with coins only up to
        // level 1; level 3 hides both purchase buttons. Any other value leaves the buttons as they
        // were.
        switch (currentLevel) {
            case 0:
                tryButton.SetActive(true);
                equipButton.SetActive(false);
                upgradeStar2.SetActive(false);
                upgradeStar3.SetActive(false);
                buyUpgradeText.text = Lang.instance.buy;
                buyUpgradePremiumText.text = Lang.instance.buy;
                buyNormalGO.SetActive (true);
                buySkullsGO.SetActive (true);
                break;
            case 1:
                tryButton.SetActive(false);
                equipButton.SetActive(true);
                upgradeStar2.SetActive(false);
                upgradeStar3.SetActive(false);
                buyUpgradeText.text = Lang.instance.upgrade;
                buyUpgradePremiumText.text = Lang.instance.upgrade;
                buyNormalGO.SetActive (true);
                buySkullsGO.SetActive (true);
                break;
            case 2:
                tryButton.SetActive(false);
                equipButton.SetActive(true);
                upgradeStar2.SetActive(true);
                upgradeStar3.SetActive(false);
                buyUpgradeText.text = Lang.instance.upgrade;
                buyUpgradePremiumText.text = Lang.instance.upgrade;
                buyNormalGO.SetActive (false);
                buySkullsGO.SetActive (true);
                break;
            case 3:
                tryButton.SetActive(false);
                equipButton.SetActive(true);
                upgradeStar2.SetActive(true);
                upgradeStar3.SetActive(true);
                buyNormalGO.SetActive (false);
                buySkullsGO.SetActive (false);
                break;
        }
        if(equipmentPopup != null)
        {
            tryButton.SetActive(false);
        }

        // Unity's object truth test: a destroyed or unassigned timer view is skipped.
        if (upgradeCooldown)
        {
            if (PlayerInfo.isWeaponUpdatePending(wType))
            {
                upgradeCooldown.Setup(wType, this);
            }
            else
            {
                upgradeCooldown.gameObject.SetActive(false);
            }
        }

        // Prices are indexed by the current level and read only while that purchase button can
        // show: coins below 2, skulls below 3.
        if (currentLevel < 2) {
            valueNormal.text = DWShopInfo.weaponPriceNormal[wType][currentLevel].ToString();
        }

        if (currentLevel < 3) {
            valueSkulls.text = DWShopInfo.weaponPriceSkull[wType][currentLevel].ToString();
        }

        int currentLevelPlayer = PlayerInfo.Level;
        int requiredLv = DWShopInfo.weaponRequiredLevel[wType];

        if (currentLevelPlayer >= requiredLv) {
            reqLevel.SetActive (false);
        }
        else {
            reqLevel.SetActive(true);
            reqLevelText.text = string.Format(Lang.instance.required_level, requiredLv);
        }

        // Inside a popup, unequip shows only for the slot the popup edits; otherwise it shows for
        // either slot.
        if (equipmentPopup == null && (DWEquipmentManager.secondWeaponSlot == wType || DWEquipmentManager.firstWeaponSlot == wType) || equipmentPopup != null && (equipmentPopup.primarySlot && DWEquipmentManager.firstWeaponSlot == wType || !equipmentPopup.primarySlot && DWEquipmentManager.secondWeaponSlot == wType))
        {
            equipText.text = Lang.instance.unequip_button;
        }
        else
        {
            equipText.text = Lang.instance.equip_text;
        }
    }
}
