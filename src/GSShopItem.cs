/*
 * Drives one shop or equipment entry. A SetupWeapon, SetupAmmo, SetupSupport or SetupPowerup call
 * records the item's category and id, and Setup later re-renders from those stored values: text,
 * icons, stat bars, prices, and which buy, upgrade, equip and try controls are visible. Click
 * handlers pass purchases, slot changes and upgrade skips to the shop, equipment and player data
 * classes, then refresh every active entry so all of them show the new state. A per-item coroutine
 * polls pending weapon or power-up upgrades once a second, shows the countdown and skip price, and
 * re-runs Setup when the wait ends. On disable the player's level is stored per category, and the
 * next Setup uses it to flag items unlocked since then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GSShopItem : MonoBehaviour {

    public Image imageItemIcon;
    public Text textItemName;
    public Text textItemAmount;
    public GameObject containerWeaponStats;
    public GameObject containerButtonsBuy;
    public GameObject containerButtonsUpgrade;
    public GameObject containerUpgradeDialog;
    public GameObject objectLevelCap;
    public Text textLevelCap;
    public Text textDescription;
    public GSFillBar fillBarDamage;
    public GSFillBar fillBarFireRate;
    public GSFillBar fillBarHeatingRate;
    public GSFillBar fillBarCalmingRate;
    public GSFillBar fillBarCalmingDelay;
    public GSFillBar fillBarOverheatDelay;
    public Text textItemPrice;
    public Text textItemPricePremium;
    public Text textItemUpgradePrice;
    public Text textItemUpgradePricePremium;
    public GameObject buttonBuyRegular;
    public GameObject buttonBuyPremium;
    public GameObject buttonUpgradeRegular;
    public GameObject buttonUpgradePremium;
    public Text textItemUpgradeTimeLeft;
    public Text textItemUpgradeSkipWaitText;
    public Button buttonTry;
    public Button buttonEquip;
    public Button buttonUnequip;
    /// <summary>
    /// When true, equipping into an available second slot asks the player which slot to use in a
    /// popup; when false the slot is taken from isPrimary without asking.
    /// </summary>
    public bool shopScreenSetup = true;
    public GSPopupEquip.ItemType itemType;
    /// <summary>
    /// Enum value of the shown item cast to int; its meaning depends on itemType. It is written
    /// only by the four category setup methods.
    /// </summary>
    private int itemId;
    /// <summary>
    /// Skull cost to finish the pending upgrade now. UpdateUpgradeTimer recomputes it every second
    /// and OnClickSkipUpgrade spends it.
    /// </summary>
    private int priceUpgradeSkip;
    /// <summary>
    /// Player level stored for this category when an entry was last disabled; Setup compares it
    /// with levelRequired to decide the alert.
    /// </summary>
    private int lastPlayerLevel;
    /// <summary>
    /// Required player level of the current item. The category setup method sets it before Setup
    /// evaluates the alert, so that order matters.
    /// </summary>
    private int levelRequired;
    public GSPanelEquipment panelEquipment;
    public bool isPrimary;
    public Image imageIconMultitarget;
    public Image imageIconAreaEffect;
    public GameObject imageAlert;
    private GameObject finishUpgradeObject;

    void OnEnable() {
        Setup();
        RefreshCoroutines();
    }

    /// <summary>
    /// Saving the current level here clears the alert for items already unlocked, starting from the
    /// next time the entry is shown.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
        SaveLevels();
    }

    /// <summary>
    /// Stops every coroutine on this component first so repeated calls don't stack timer loops,
    /// then restarts the countdown. During the ClickFinishUpgrading tutorial step it also starts
    /// the wait that closes that step.
    /// </summary>
    void RefreshCoroutines() {
        StopAllCoroutines();
        StartCoroutine( UpdateUpgradeTimer() );

        if(GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickFinishUpgrading) {
            StartCoroutine( SkipTutorialStep() );
        }
    }

    public void SetItemPrice(int value) {
        textItemPrice.text = "" + value;
    }

    public void SetUpgradePrice(int value) {
        textItemUpgradePrice.text = "" + value;
    }

    /// <summary>
    /// Re-renders from the itemType and itemId stored by the last category setup call; with no
    /// earlier call itemId is 0 and itemType keeps its serialized value.
    /// </summary>
    public void Setup() {
        // Both effect icons start hidden and only SetupWeapon can turn them back on.
        imageIconMultitarget.gameObject.SetActive(false);
        imageIconAreaEffect.gameObject.SetActive(false);

        switch (itemType) {
        case GSPopupEquip.ItemType.Weapon:
            SetupWeapon((WeaponType)itemId);
            // Each category reads its own stored level, defaulting to 0 when nothing has been
            // saved yet.
            lastPlayerLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.W", 0);
            break;
        case GSPopupEquip.ItemType.Ammo:
            SetupAmmo((BulletType)itemId);
            lastPlayerLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.A", 0);
            break;
        case GSPopupEquip.ItemType.Support:
            SetupSupport((SupportType)itemId);
            lastPlayerLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.S", 0);
            break;
        case GSPopupEquip.ItemType.PowerUp:
            SetupPowerup((PowerupType)itemId);
            lastPlayerLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.P", 0);
            break;
        }

        // Runs after the category setup so the upgrade dialog matches pending upgrades; it also
        // restarts the timer coroutine through RefreshCoroutines.
        SetupUpgradeTimer();


        if(imageAlert != null) {
			// Alert shows only for items whose requirement lies above the level saved at the last
			// disable and at or below the player's level now. Example: required 5, saved 3,
			// current 6 shows it; once 6 is saved on disable it stays off.
			imageAlert.SetActive( levelRequired > lastPlayerLevel && !(levelRequired > PlayerInfo.Level) );
        }
    }

    /// <summary>
    /// Writes the current player level under this category's key, which Setup reads back for the
    /// alert comparison.
    /// </summary>
    void SaveLevels() {
        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            PlayerPrefs.SetInt("2521cf38c591b441163ddb9f180c9f51.W", PlayerInfo.Level);
            break;
        case GSPopupEquip.ItemType.Ammo:
            PlayerPrefs.SetInt("2521cf38c591b441163ddb9f180c9f51.A", PlayerInfo.Level);
            break;
        case GSPopupEquip.ItemType.Support:
            PlayerPrefs.SetInt("2521cf38c591b441163ddb9f180c9f51.S", PlayerInfo.Level);
            break;
        case GSPopupEquip.ItemType.PowerUp:
            PlayerPrefs.SetInt("2521cf38c591b441163ddb9f180c9f51.P", PlayerInfo.Level);
            break;
        }

        PlayerPrefs.Save();
    }

    public void RefreshAllItems() {
        // FindObjectsOfType returns only active objects, so hidden entries are not refreshed here
        // and re-render through OnEnable instead.
        GSShopItem[] items = FindObjectsOfType(typeof(GSShopItem)) as GSShopItem[];

        foreach(GSShopItem item in items) {
            item.Setup();
        }

        if(panelEquipment != null) {
            panelEquipment.Setup();
        }
    }

    public void SetupWeapon(WeaponType type) {
        itemType = GSPopupEquip.ItemType.Weapon;
        itemId = (int)type;

        // These values are the denominators that turn each weapon stat into a bar fill.
        WeaponParams maxParams = GSWeapon.GetMaxParams();

        // Unowned weapons (level 0) display as level 1. paramsNow is index level - 1 and
        // paramsNext is index level, the next upgrade, which may be null.
        int level = PlayerInfo.GetWeaponLevel(type) < 1 ? 1 : PlayerInfo.GetWeaponLevel(type);

        WeaponParams paramsNow = GSWeapon.GetWeaponParams(type, level - 1);
        WeaponParams paramsNext = GSWeapon.GetWeaponParams(type, level);

        // A weapon counts as equipped when it sits in either slot.
        bool equipped = DWEquipmentManager.firstWeaponSlot == type || DWEquipmentManager.secondWeaponSlot == type;
        bool owned = PlayerInfo.GetWeaponLevel(type) > 0;

        textItemName.text = type == WeaponType.None ? string.Empty : Lang.instance.weaponNames[(int)type];
        imageItemIcon.overrideSprite = DWIconManager.instance.GetWeaponGraphic(type);
        textDescription.gameObject.SetActive(false);
        textItemAmount.gameObject.SetActive(false);
        containerWeaponStats.SetActive(true);

        // The multi-target icon shows for weapons with more than one target; the area icon shows
        // for a positive explosion radius.
        imageIconMultitarget.gameObject.SetActive(GSWeapon.GetTargetNumber(type) > 1);
        imageIconAreaEffect.gameObject.SetActive(GSWeapon.GetWeaponExplosionRadius(type) > 0);

        // Shortest cool-down cycle: calming delay plus one shot interval plus one calming
        // interval. Example: delay 1, fireRate 2, calmingRate 1 gives 1 + 0.5 + 1 = 2.5 s.
        float minCalmingTime = paramsNow.calmingDelay + 1f / paramsNow.fireRate + 1f / paramsNow.calmingRate;
        float minCalmingTimeUpgr = (owned && paramsNext != null) ? paramsNext.calmingDelay + 1f / paramsNext.fireRate + 1f / paramsNext.calmingRate : 0f;

        // The time is divided by 6 s, clamped to 0-1 and inverted so that a faster cool-down fills
        // more. The 2.5 s example gives 1 - 0.417 = 0.583.
        float paramCalmingTime = 1f - Mathf.Clamp(minCalmingTime / 6f, 0f, 1f);
        float paramCalmingTimeUpgr = owned && paramsNext != null ? 1f - Mathf.Clamp(minCalmingTimeUpgr / 6f, 0f, 1f) : 0f;


        // Damage is compared on a log scale: damage 10 against a maximum of 100 fills log 10 / log
        // 100 = 0.5.
        fillBarDamage.SetFill(Mathf.Log(paramsNow.damage) / Mathf.Log(maxParams.damage));
        fillBarFireRate.SetFill(paramsNow.fireRate / maxParams.fireRate);
        fillBarHeatingRate.SetFill(paramsNow.heatingRate / maxParams.heatingRate);
        fillBarCalmingRate.SetFill(paramCalmingTime);
       
        fillBarCalmingDelay.SetFill(paramsNow.calmingDelay / maxParams.calmingDelay);
        fillBarOverheatDelay.SetFill(paramsNow.overheatDelay / maxParams.overheatDelay);


        // Upgrade overlays show next-level stats only for owned weapons that have a next level;
        // otherwise they are 0.
        fillBarDamage.SetFillUpgrade( (owned && paramsNext != null) ? Mathf.Log(paramsNext.damage) / Mathf.Log(maxParams.damage) : 0f );
        fillBarFireRate.SetFillUpgrade( (owned && paramsNext != null) ? paramsNext.fireRate / maxParams.fireRate : 0f );
        fillBarHeatingRate.SetFillUpgrade( (owned && paramsNext != null) ? paramsNext.heatingRate / maxParams.heatingRate : 0f );
        fillBarCalmingRate.SetFillUpgrade(paramCalmingTimeUpgr);
        fillBarCalmingDelay.SetFillUpgrade((owned && paramsNext != null) ? paramsNext.calmingDelay / maxParams.calmingDelay : 0f );
        fillBarOverheatDelay.SetFillUpgrade((owned && paramsNext != null) ? paramsNext.overheatDelay / maxParams.overheatDelay : 0f );

        
        if(level < 3) {
            textItemPrice.text = "" + DWShopInfo.weaponPriceSkull[type][level];
        }

        // Owned weapons get equip or unequip and unowned ones get try and buy. The upgrade row
        // appears only for owned weapons below level 3.
        buttonEquip.gameObject.SetActive(!equipped && owned);
        buttonUnequip.gameObject.SetActive(equipped && owned);
        buttonTry.gameObject.SetActive(!owned);
        containerButtonsUpgrade.SetActive(level < 3 && owned);
        containerButtonsBuy.SetActive(!owned);

        containerUpgradeDialog.SetActive(false);
        // Regular-currency upgrades cover only levels below 2, so the step to level 3 is offered
        // for skulls alone. The upgrade price lookups below use the same bounds.
        buttonUpgradeRegular.gameObject.SetActive(level < 2);
        buttonUpgradePremium.gameObject.SetActive(level < 3);

        // Purchase prices come from index 0 of each price table.
        textItemPrice.text = DWShopInfo.weaponPriceNormal[type][0].ToString();
        textItemPricePremium.text = DWShopInfo.weaponPriceSkull[type][0].ToString();

        if(level < 2) {
            textItemUpgradePrice.text = DWShopInfo.weaponPriceNormal[type][level].ToString();
        }

        if(level < 3) {
            textItemUpgradePricePremium.text = DWShopInfo.weaponPriceSkull[type][level].ToString();
        }

        levelRequired = DWShopInfo.weaponRequiredLevel[type];

        // The level-cap overlay hides once the player meets the requirement or the weapon is
        // already level 2 or more.
        if(PlayerInfo.Level >= DWShopInfo.weaponRequiredLevel[type] || level >= 2) {
            objectLevelCap.SetActive(false);
        } else {
            objectLevelCap.SetActive(true);
            textLevelCap.text = string.Format(Lang.instance.required_level, DWShopInfo.weaponRequiredLevel[type]);
        }
    }

    public void SetupAmmo(BulletType type) {
        itemType = GSPopupEquip.ItemType.Ammo;
        itemId = (int)type;

        imageItemIcon.overrideSprite = DWIconManager.instance.GetAmmoGraphic(type);
        textItemName.text = Lang.instance.ammoNames[(int)type];
        textDescription.text = Lang.instance.ammoDescriptions[(int)type];
        textItemAmount.text = string.Format(Lang.instance.xBullets, DWShopInfo.bulletAmountInPack[type]);
        textDescription.gameObject.SetActive(true);
        textItemAmount.gameObject.SetActive(true);

        containerWeaponStats.SetActive(false);

        textItemPrice.text = DWShopInfo.bulletPriceNormal[type].ToString();
        textItemPricePremium.text = DWShopInfo.bulletPriceSkull[type].ToString();

        bool equipped = DWEquipmentManager.IsAmmoEquipped(type, false);
        // The Unlimited bullet type counts as owned while infinite ammo is active; it then hides
        // its count, equip, try and buy controls.
        bool infinite = DWSupportManager.InfiniteAmmo() && type == BulletType.Unlimited;
        bool owned = PlayerInfo.GetAmmoAmount(type, true) > 0 || infinite;

        if(infinite) {
            textItemAmount.text = string.Empty;
        }

        buttonEquip.gameObject.SetActive(!equipped && owned && !infinite);
        buttonUnequip.gameObject.SetActive(false);
        buttonTry.gameObject.SetActive(!owned && !infinite && !equipped);
        containerButtonsUpgrade.SetActive(false);
        containerButtonsBuy.SetActive(true && !infinite);

        containerUpgradeDialog.SetActive(false);

        levelRequired = DWShopInfo.bulletRequiredLevel[type];

        if(PlayerInfo.Level >= DWShopInfo.bulletRequiredLevel[type]) {
            objectLevelCap.SetActive(false);
        } else {
            objectLevelCap.SetActive(true);
            textLevelCap.text = string.Format(Lang.instance.required_level, DWShopInfo.bulletRequiredLevel[type]);
        }
    }

    public void SetupSupport(SupportType type) {
        itemType = GSPopupEquip.ItemType.Support;
        itemId = (int)type;

        textItemName.text = type == SupportType.None ? string.Empty : Lang.instance.supportNames[(int)type];
        imageItemIcon.overrideSprite = DWIconManager.instance.GetSupportGraphic(type);
        textDescription.text = Lang.instance.supportDescriptions[(int)type];
        // Supports are counted consumables, so the owned amount is shown instead of a level.
        textItemAmount.text = "OWNED: " + PlayerInfo.GetSupportAmount(type);
        textDescription.gameObject.SetActive(true);
        textItemAmount.gameObject.SetActive(true);

        containerWeaponStats.SetActive(false);

        textItemPrice.text = DWShopInfo.supportPriceNormal[type].ToString();
        textItemPricePremium.text = DWShopInfo.supportPriceSkull[type].ToString();

        bool equipped = DWEquipmentManager.firstSupportSlot == type || DWEquipmentManager.secondSupportSlot == type;
        bool owned = PlayerInfo.GetSupportAmount(type) > 0;

        // Supports have no try mode or upgrades, and buying stays available even when some are
        // owned.
        buttonEquip.gameObject.SetActive(!equipped && owned);
        buttonUnequip.gameObject.SetActive(equipped && owned);
        buttonTry.gameObject.SetActive(false);
        containerButtonsUpgrade.SetActive(false);
        containerButtonsBuy.SetActive(true);

        containerUpgradeDialog.SetActive(false);

        levelRequired = DWShopInfo.supportRequiredLevel[type];

        if(PlayerInfo.Level >= DWShopInfo.supportRequiredLevel[type]) {
            objectLevelCap.SetActive(false);
        } else {
            objectLevelCap.SetActive(true);
            textLevelCap.text = string.Format(Lang.instance.required_level, DWShopInfo.supportRequiredLevel[type]);
        }
    }

    public void SetupPowerup(PowerupType type) {
        itemType = GSPopupEquip.ItemType.PowerUp;
        itemId = (int)type;

        // level indexes the skull price table and decides which upgrade buttons show. The upgrade
        // row disappears once level reaches levelMax.
        int level = PlayerInfo.GetPowerupLevel(type);
        int levelMax = PlayerInfo.GetPowerupLevelMax(type);
        bool upgradeAvailable = level < levelMax;
        
        PowerupParams paramsNow = GSPowerupManager.GetPowerupParams(type);

        textItemName.text = Lang.instance.powerupNames[(int)type];
        imageItemIcon.overrideSprite = DWIconManager.instance.GetPowerupGraphic(type);
        textDescription.text = Lang.instance.powerupDescriptions[(int)type];
        textItemAmount.text = "TIME: " + paramsNow.duration;
        // Power-ups are bought only through the upgrade row, so its price fields carry the prices
        // and the buy row stays hidden.
        textItemUpgradePrice.text = "" + DWShopInfo.powerupPriceNormal[type];
        textItemUpgradePricePremium.text = "" + DWShopInfo.powerupPriceSkull[type][level];
        textDescription.gameObject.SetActive(true);
        textItemAmount.gameObject.SetActive(true);

        containerWeaponStats.SetActive(false);

        containerButtonsUpgrade.SetActive(upgradeAvailable);
        containerButtonsBuy.SetActive(false);
        // The countdown dialog opens while a power-up upgrade is pending.
        containerUpgradeDialog.SetActive(PlayerInfo.isUpdatePending(type));

        buttonEquip.gameObject.SetActive(false);
        buttonUnequip.gameObject.SetActive(false);
        buttonTry.gameObject.SetActive(false);
       
        // Regular upgrades are offered only from level 0 and skull upgrades up to level 1, one
        // level lower than the weapon rule.
        buttonUpgradeRegular.gameObject.SetActive(level < 1);
        buttonUpgradePremium.gameObject.SetActive(level < 2);

        levelRequired = DWShopInfo.powerupRequiredLevel[type];

        if(PlayerInfo.Level >= DWShopInfo.powerupRequiredLevel[type] || level >= 2) {
            objectLevelCap.SetActive(false);
        } else {
            objectLevelCap.SetActive(true);
            textLevelCap.text = string.Format(Lang.instance.required_level, DWShopInfo.powerupRequiredLevel[type]);
        }
    }

    /// <summary>
    /// Equip works as a toggle. Clicking an item already in a slot empties that slot or refuses to;
    /// otherwise the item is placed into a slot.
    /// </summary>
    public void OnClickEquip() {
        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            WeaponType type = (WeaponType)itemId;

            // The primary weapon slot cannot be emptied, so clicking the weapon in it only shows
            // an explanation popup.
            if(DWEquipmentManager.firstWeaponSlot == type) {
                GSMenuManager.instance.popupsManager.ShowInfoPopup(Lang.instance.primaryWepCantBeNone, Lang.instance.primaryWepCantBeNone_msg, Lang.instance.ok, null);
            } else if(DWEquipmentManager.secondWeaponSlot == type) {
                DWEquipmentManager.EquipSecondWeapon(WeaponType.None);
            } else if(DWEquipmentManager.isSecondWeaponSlotEnabled() || DWEquipmentManager.isSecondWeaponSlotTimeEnabled()) {
                // In the shop the popup's answer is passed straight to EquipAsWeapon; elsewhere
                // the isPrimary field decides the slot.
                if(shopScreenSetup) {
                    GSMenuManager.instance.popupsManager.ShowYesNoPopup(EquipAsWeapon, Lang.instance.which_slot_popup_title, Lang.instance.which_slot_popup_question, Lang.instance.primary_text, Lang.instance.secondary_text);
                } else {
                    EquipAsWeapon(isPrimary);
                }
            } else {
                // With only one slot available, the weapon always goes to the primary slot.
                EquipAsWeapon(true);
            }

            break;
        case GSPopupEquip.ItemType.Ammo:
            BulletType bullet = (BulletType)itemId;

            // Ammo simply replaces the equipped type; there is no unequip branch for it.
            DWEquipmentManager.EquipAmmo(bullet);
            DWEquipmentManager.Save();
            DWUIUpdater.UpdateBullets();
            PlayerPrefs.Save();
            break;
        case GSPopupEquip.ItemType.Support:
            SupportType support = (SupportType)itemId;

            // Unlike weapons, the first support slot may be emptied.
            if(DWEquipmentManager.firstSupportSlot == support) {
                DWEquipmentManager.EquipFirstSupport(SupportType.None);
            } else if(DWEquipmentManager.secondSupportSlot == support) {
                DWEquipmentManager.EquipSecondSupport(SupportType.None);
            } else if(DWEquipmentManager.isSecondSupportSlotEnabled() || DWEquipmentManager.isSecondSupportSlotTimeEnabled()) {
                if(shopScreenSetup) {
                    GSMenuManager.instance.popupsManager.ShowYesNoPopup(EquipAsSupport, Lang.instance.which_slot_popup_title, Lang.instance.which_slot_popup_question, Lang.instance.primary_text, Lang.instance.secondary_text);
                } else {
                    EquipAsSupport(isPrimary);
                }
            } else {
                EquipAsSupport(true);
            }

            break;
        }

        // Runs after every branch, including the popup one; EquipAsWeapon and EquipAsSupport
        // refresh again once the popup is answered.
        RefreshAllItems();
    }

    /// <summary>
    /// Moving an item into one slot while it sits in the other swaps the two. Example: first A and
    /// second B, equipping B as primary leaves first B and second A. The parameter shadows the
    /// isPrimary field.
    /// </summary>
    void EquipAsWeapon(bool isPrimary) {
        WeaponType type = (WeaponType)itemId;

        if(isPrimary) {
            if(DWEquipmentManager.secondWeaponSlot == type) {
                DWEquipmentManager.EquipSecondWeapon(DWEquipmentManager.firstWeaponSlot);
            }

            DWEquipmentManager.EquipFirstWeapon(type);
        } else {
            if(DWEquipmentManager.firstWeaponSlot == type) {
                DWEquipmentManager.EquipFirstWeapon(DWEquipmentManager.secondWeaponSlot);
            }

            DWEquipmentManager.EquipSecondWeapon(type);
        }

        // Runs after both slots are set so the menu robot shows the final loadout.
        GSMenuManager.instance.robotModelController.Setup();

        DWEquipmentManager.Save();
        PlayerPrefs.Save();

        RefreshAllItems();
    }

    /// <summary>
    /// Uses the same swap rule as EquipAsWeapon, but without refreshing the robot model.
    /// </summary>
    void EquipAsSupport(bool isPrimary) {
        SupportType type = (SupportType)itemId;

        if(isPrimary) {
            if(DWEquipmentManager.secondSupportSlot == type) {
                DWEquipmentManager.EquipSecondSupport(DWEquipmentManager.firstSupportSlot);
            }

            DWEquipmentManager.EquipFirstSupport(type);
        } else {
            if(DWEquipmentManager.firstSupportSlot == type) {
                DWEquipmentManager.EquipFirstSupport(DWEquipmentManager.secondSupportSlot);
            }

            DWEquipmentManager.EquipSecondSupport(type);
        }

        DWEquipmentManager.Save();
        PlayerPrefs.Save();

        RefreshAllItems();
    }

    public void OnClickBuy() {
        // Buying is refused while the level-cap overlay is visible.
        if(objectLevelCap.activeSelf) {
            return;
        }

        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            DWShopController.TryBuyingWeaponC((WeaponType)itemId);

            // During the tutorial step for upgrading the first weapon, buying the RadiatorBlaster
            // points the tutorial at the finish-now button and starts waiting for that upgrade to
            // complete.
            if(itemId == (int)WeaponType.RadiatorBlaster && GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickUpgradeFirstWeapon) {
                // The 0.1 s delay lets the Setup calls below run first. The button search uses
                // GetComponentsInChildren, which skips inactive objects, so the dialog has to be
                // active by then.
                Invoke("TutorialFinishUpgrading", 0.1f);
                StartCoroutine( SkipTutorialStep() );
            }

            break;
        case GSPopupEquip.ItemType.Ammo:
            DWShopController.TryBuyingAmmoC((BulletType)itemId, 1);
            DWUIUpdater.UpdateBullets();
            break;
        case GSPopupEquip.ItemType.Support:
            DWShopController.TryBuyingSupportC((SupportType)itemId, 1);
            break;
        case GSPopupEquip.ItemType.PowerUp:
            DWShopController.TryBuyingPowerupC((PowerupType)itemId);
            break;
        }

        Setup();

        RefreshAllItems();
    }

    /// <summary>
    /// Hands the child named ButtonFinishNow in the upgrade dialog to the tutorial; if no active
    /// child has that name, nothing happens.
    /// </summary>
    void TutorialFinishUpgrading() {
        Button[] buttonsInChildren = containerUpgradeDialog.GetComponentsInChildren<Button>();

        foreach(Button button in buttonsInChildren) {
            if(button.gameObject.name == "ButtonFinishNow") {
                GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickFinishUpgrading, button.gameObject);
            }
        }
    }

    /// <summary>
    /// Skull purchases. The -1 passed for weapons and power-ups goes unchanged to the shop
    /// controller.
    /// </summary>
    public void OnClickBuyPremium() {
        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            DWShopController.TryBuyingWeaponS((WeaponType)itemId, -1);
            break;
        case GSPopupEquip.ItemType.Ammo:
            DWShopController.TryBuyingAmmoS((BulletType)itemId, 1);
            DWUIUpdater.UpdateBullets();
            break;
        case GSPopupEquip.ItemType.Support:
            DWShopController.TryBuyingSupportS((SupportType)itemId, 1);
            break;
        case GSPopupEquip.ItemType.PowerUp:
            DWShopController.TryBuyingPowerupS((PowerupType)itemId, -1);
            break;
        }

        Setup();
        RefreshAllItems();
    }

    /// <summary>
    /// Only weapons and ammo can be tried; other categories return before any ad or scene change.
    /// </summary>
    public void OnClickTry() {
        WeaponType testedWeapon = WeaponType.None;
        BulletType testedBullet = BulletType.None;

        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            testedWeapon = (WeaponType)itemId;
            break;
        case GSPopupEquip.ItemType.Ammo:
            testedBullet = (BulletType)itemId;
            break;
        default:
            return;
        }

        // When an interstitial ad is ready, try mode starts from the ad's close callback;
        // otherwise it starts at once. Either way, Setup below runs immediately, before the scene
        // switch.
        if(AdManager.IsInterstitialReady()) {
            AdManager.onAdClose = () => {
                StartTryMode(testedWeapon, testedBullet);
            };
            AdManager.ForceShowInGame();
        } else {
            StartTryMode(testedWeapon, testedBullet);
        }

        Setup();
    }

    /// <summary>
    /// Sets the try-mode state for the game scene, tells the menu to open on the shop panel at its
    /// next launch, and loads the Loader scene with Game as the level to load.
    /// </summary>
    void StartTryMode(WeaponType testedWeapon, BulletType testedBullet) {
        DWChapters.selectedChapter = null;
        TryModeInfo.tryModeActive = true;
        TryModeInfo.bulletTested = testedBullet;
        TryModeInfo.weaponTested = testedWeapon;
        GSMenuManager.panelAtLaunch = GSMenuManager.MenuPanelType.Shop;
        DWGameLoader.levelToLoad = "Game";
        QualitySettings.shadowDistance = 100;
        SceneManager.LoadScene("Loader");
    }

    /// <summary>
    /// Shows the upgrade dialog while a weapon or power-up upgrade is pending. Ammo and support
    /// leave it as their setup left it, which is hidden.
    /// </summary>
    void SetupUpgradeTimer() {
        switch(itemType) {
        case GSPopupEquip.ItemType.Weapon:
            containerUpgradeDialog.SetActive(PlayerInfo.isWeaponUpdatePending((WeaponType)itemId));
            break;
        case GSPopupEquip.ItemType.Ammo:
            break;
        case GSPopupEquip.ItemType.Support:
            break;
        case GSPopupEquip.ItemType.PowerUp:
            containerUpgradeDialog.SetActive(PlayerInfo.isUpdatePending((PowerupType)itemId));
            break;
        }

        // Every Setup ends here, so each re-render restarts the timer coroutine.
        RefreshCoroutines();
    }

    /// <summary>
    /// priceUpgradeSkip holds the value last set by the timer loop; if spending it fails, nothing
    /// changes.
    /// </summary>
    public void OnClickSkipUpgrade() {
        if(PlayerInfo.TryToSpendSkulls(priceUpgradeSkip)) {
            // The timer is stopped before the skip; Setup below starts it again.
            StopAllCoroutines();

            switch(itemType) {
            case GSPopupEquip.ItemType.Weapon:
                PlayerInfo.SkipWeaponUpgradeWaitTime((WeaponType)itemId);
                break;
            case GSPopupEquip.ItemType.PowerUp:
                PlayerInfo.SkipUpgradeWaitingTime((PowerupType)itemId);
                break;
            }

            Setup();
            // Forced off after Setup, because SetupUpgradeTimer inside Setup may have shown it.
            containerUpgradeDialog.SetActive(false);
        }
    }

  
    /// <summary>
    /// Each second it asks player data to check pending upgrades, shows the remaining time and skip
    /// price, and leaves the loop once nothing is pending. Ammo, support and items with no pending
    /// upgrade make a single pass with a zero time span, wait one second, and are then restarted by
    /// the trailing Setup.
    /// </summary>
    IEnumerator UpdateUpgradeTimer() {
        bool someTimeLeft = true;
        TimeSpan timeSpan = TimeSpan.Zero;

        while(someTimeLeft) {
            switch(itemType) {
            case GSPopupEquip.ItemType.Weapon:
                PlayerInfo.CheckPendingWeaponUpgrades(false);
                // A pending weapon upgrade keeps the dialog open and supplies the remaining time.
                if(PlayerInfo.isWeaponUpdatePending((WeaponType)itemId)) {    
                    containerUpgradeDialog.SetActive(true);
                    timeSpan = PlayerInfo.GetWeaponUpdateRemainingTime((WeaponType)itemId);
                } else {  
                    someTimeLeft = false;
                }

                break;
            case GSPopupEquip.ItemType.Ammo:
                someTimeLeft = false;
                yield return null;
                break;
            case GSPopupEquip.ItemType.Support:
                someTimeLeft = false;
                yield return null;
                break;
            case GSPopupEquip.ItemType.PowerUp:
                PlayerInfo.CheckPendingPowerupUpgrades(false);

                if(PlayerInfo.isUpdatePending((PowerupType)itemId)) {    
                    containerUpgradeDialog.SetActive(true);
                    timeSpan = PlayerInfo.GetUpdateRemainingTime((PowerupType)itemId);
                } else {  
                    someTimeLeft = false;
                }

                break;
            }

            // The skip price rounds up: a rate of 0.5 skulls per second with 125 s left gives
            // ceil(62.5) = 63, and a zero span gives 0.
            priceUpgradeSkip = Mathf.CeilToInt(DWShopInfo.skipPriceSkullsPerSecond * (float)timeSpan.TotalSeconds);

            textItemUpgradeSkipWaitText.text = priceUpgradeSkip.ToString();
            // TimeSpan.Hours leaves out whole days, so 3725 s shows as 01:02:05 and a wait longer
            // than a day shows only its leftover hours.
            textItemUpgradeTimeLeft.text = String.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

            // While the tutorial highlights its copy of the finish button, that copy's price text
            // is kept in step with the real one.
            if(someTimeLeft && GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickFinishUpgrading) {
                Text textToChange = GetPriceText();
                textToChange.text = priceUpgradeSkip.ToString();
            }

            yield return new WaitForSeconds(1);
        }

        // Nothing is pending any more: hide the dialog, re-render (which starts this coroutine
        // again through SetupUpgradeTimer), then persist player data.
        containerUpgradeDialog.SetActive(false);
        Setup();

        PlayerInfo.Save();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the first Text named TextPrice under the tutorial's copied object, or null when none
    /// matches.
    /// </summary>
    Text GetPriceText() {
        GameObject objectToSearch = GSTutorialController.instance.GetObjectCopy();
        Text[] textsInChild = objectToSearch.GetComponentsInChildren<Text>();

        for(int i = 0; i < textsInChild.Length; i++) {
            if(textsInChild[i].name == "TextPrice") {
                return textsInChild[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Polls every frame until the RadiatorBlaster upgrade is no longer pending, waits half a
    /// second, then finishes the ClickFinishUpgrading step if the tutorial is still on it.
    /// </summary>
    IEnumerator SkipTutorialStep() {
        while(PlayerInfo.isWeaponUpdatePending(WeaponType.RadiatorBlaster)) {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        if(GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickFinishUpgrading &&
            GSTutorialController.instance.GetCurrentStep() != GSTutorialController.TutorialStep.ClickAmmoPanel) {
            GSTutorialController.instance.FinishTutorialStep(GSTutorialController.TutorialStep.ClickFinishUpgrading);
        }
    }
}
