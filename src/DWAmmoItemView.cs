/*
 * Displays one ammo type in the shop or in the equip popup, and handles its try, equip and buy
 * buttons. Init picks between the equip and try buttons from the player's stock of that bullet
 * family. It also fills in the price, name, level lock and pack size, and for unlimited ammo it
 * sets up a countdown instead. Every enabled view subscribes its Init to one shared static event,
 * so equipping or buying through one view refreshes all enabled ammo views.
 */
using UnityEngine;
using System;

public sealed class DWAmmoItemView : DWItemView {
    public DWShopController shopController;
	public BulletType bType;
    public GameObject equipButton;
    public GameObject tryButton;
    public GameObject reqLevel;
    public TextMesh reqLevelText;
    public TextMesh valueNormal;
	public TextMesh valueSkulls;
	public TextMesh amountText;
	public TextMesh itemName;
	public TextMesh description;
	public SpriteRenderer image;
    public GameObject buyButtonNormal;
    public Transform damageBar;
    public DWEquipPopupView equipmentPopup;
    public GenericTimer timer;
    /// <summary>
    /// Static, so a single event is shared by all instances, and only views that are currently
    /// enabled stay subscribed.
    /// </summary>
    static event Action reinitialize;
    void OnEnable () {
        reinitialize += Init;
    }
    void OnDisable () {
        reinitialize -= Init;
    }

    void TryClick()
    {



        DWMenuController.instance.loaderObj.SetActive(true);
        // The callback ignores the ad result, sets up try mode with this bullet, and records that
        // the game should return to the shop's ammo tab.
        AdManager.ShowVideo(
            delegate(bool result)
            {
                DWChapters.selectedChapter = null;
                TryModeInfo.tryModeActive = true;
                TryModeInfo.bulletTested = bType;

                DWShopController.backFromGameTabIndex = DWShopController.AMMO_TAB_INDEX;
                DWMenuController.backFromGameTo = MenuPane.Shop;

                DWMenuController.instance.loaderObj.SetActive(true);
                // The target level is stored before the Loader scene is opened.
                DWGameLoader.levelToLoad = "Game";
                UnityEngine.QualitySettings.shadowDistance = 100;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Loader");  
            });
    }
    void EquipClick(){
        // When a popup is linked, equipping goes through it by bullet index. Otherwise the ammo is
        // equipped and saved here, and every ammo view is reinitialised.
        if (equipmentPopup != null)
        {
            equipmentPopup.EquipClick((int)bType);
            DWUIUpdater.UpdateBullets();
        }
        else
        {
            AudioControl.instance.GearUp();
            DWEquipmentManager.EquipAmmo(bType);
            DWEquipmentManager.Save();
            if (reinitialize != null) 
            {
                reinitialize();
            }
            DWUIUpdater.UpdateBullets();
            PlayerPrefs.Save();
        }
    }
    

    void BuyNormalClick()
    {
        // While the level lock is visible, no purchase is attempted, but the views are still
        // refreshed.
        if (!reqLevel.activeSelf) {
            DWShopController.TryBuyingAmmoC(bType, 1);
        }
        if (reinitialize != null) 
        {
            reinitialize ();
        }
        DWUIUpdater.UpdateBullets(); 
    }

    void BuySpecialClick()
    {
        // Unlike the normal-price purchase, this one has no level check here.
        DWShopController.TryBuyingAmmoS(bType, 1);
        if (reinitialize != null) 
        {
            reinitialize();
        }
        DWUIUpdater.UpdateBullets(); 
    }
	public override void Init () {
        // Each bullet shares one stock count with its pack. With stock the view offers equip, and
        // without stock it offers try.
        switch (bType)
        {
            case BulletType.Basic:
            case BulletType.BasicPack:
                if (PlayerInfo.bulletsNormal > 0) 
                {
                    equipButton.SetActive(true);
                    tryButton.SetActive(false);
                }
                else
                {
                    equipButton.SetActive(false);
                    tryButton.SetActive(true);
                }
                break;
            case BulletType.Explo:
            case BulletType.ExploPack:
                if (PlayerInfo.bulletsExplo > 0) 
                {
                    equipButton.SetActive(true);
                    tryButton.SetActive(false);
                }
                else
                {
                    equipButton.SetActive(false);
                    tryButton.SetActive(true);
                }
                break;
            case BulletType.Piercing:
            case BulletType.PiercingPack:
                if (PlayerInfo.bulletsPiercing > 0) 
                {
                    equipButton.SetActive(true);
                    tryButton.SetActive(false);
                }
                else
                {
                    equipButton.SetActive(false);
                    tryButton.SetActive(true);
                }
                break;
            // Unlimited ammo offers neither equip nor try. A positive remaining time starts the
            // timer; otherwise the timer is hidden.
            case BulletType.Unlimited:
                equipButton.SetActive(false);
                tryButton.SetActive(false);
                amountText.text = String.Empty;
                TimeSpan remainingTime = DWSupportManager.GetInfiniteAmmoRemainingTime();
                if (remainingTime > TimeSpan.Zero)
                {
                    if (timer != null)
                    {
                        timer.Setup(remainingTime);
                    }
                }
                else
                {
                    if (timer != null)
                    {
                        timer.gameObject.SetActive(false);
                    }
                }
                break;
        }

        if(bType == BulletType.Unlimited) {
            amountText.text = String.Empty;
        } else {
            amountText.text = string.Format(Lang.instance.xBullets, DWShopInfo.bulletAmountInPack[bType]);
        }

        // This overrides the choice above, because the popup never offers try mode.
        if (equipmentPopup != null) {
            tryButton.SetActive(false);
        }

        int currentLevel = PlayerInfo.Level;
        int requiredLevel = DWShopInfo.bulletRequiredLevel[bType];

        // For example, at level 4 with a requirement of 5 the lock shows "5", and at level 5 the
        // lock is hidden.
        if (currentLevel >= requiredLevel)
        {
            reqLevel.SetActive(false);
        }
        else
        {

            reqLevel.SetActive(true);
            reqLevelText.text = string.Format(Lang.instance.required_level, requiredLevel);
        }


        valueNormal.text = DWShopInfo.bulletPriceNormal[bType].ToString();
        valueSkulls.text = DWShopInfo.bulletPriceSkull[bType].ToString();

        itemName.text = Lang.instance.ammoNames[(int)bType];
        description.text = Lang.instance.ammoDescriptions[(int)bType];
        image.sprite = DWIconManager.instance.GetAmmoGraphic(bType);
        // This runs last so the equipped type hides its equip button even when stock is positive.
        if (DWEquipmentManager.bulletSlot == bType) {
            equipButton.SetActive(false);
        }
	}
}
