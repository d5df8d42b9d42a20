/*
 * Shop entry for one powerup type. Init reads the powerup level and the player level, then sets
 * the name, description, icon, duration, required-level notice, buy or upgrade buttons with
 * prices, stars and upgrade countdown. Both buy clicks call the shop controller and then run Init
 * again, so the entry reflects the new level.
 */
using System;
using UnityEngine;

public sealed class DWPowerupItemView : DWItemView
{

    public DWShopController shopController;
    public PowerupType pType;

    public TextMesh amount;
    public TextMesh valueNormal;
    public TextMesh valueSkulls;
    public TextMesh reqLv;
    public TextMesh buyUpgradeText;

    public GameObject reqLvGO;
    public GameObject buyNormal;
    public GameObject buySkull;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public DWUpdateTimerView upgradeCooldown;

    private void BuyNormalClick()
    {
        DWShopController.TryBuyingPowerupC(pType);
        this.Init();
    }

    private void BuySpecialClick()
    {
        DWShopController.TryBuyingPowerupS(pType);
        this.Init();
    }

    public TextMesh itemName;
    public TextMesh itemDescription;
    public SpriteRenderer image;


    public override void Init()
    {
        // Pending upgrades are rechecked first so that pLevel includes any upgrade that has
        // finished.
        PlayerInfo.CheckPendingPowerupUpgrades(false);
        var pLevel = PlayerInfo.GetPowerupLevel(pType); //pLevel is the level of the current powerup
        var requiredLevel = DWShopInfo.powerupRequiredLevel[pType]; //requiredLevel is the required Player Level
        var playerLevel = PlayerInfo.Level;

        // Language tables are indexed by the enum value minus 1000, so the value 1000 reads index
        // 0.
        itemName.text = Lang.instance.powerupNames[(int)pType - 1000]; //Names are texts
        itemDescription.text = Lang.instance.powerupDescriptions[(int)pType - 1000]; //Descriptions are texts
        image.sprite = DWIconManager.instance.GetPowerupGraphic(pType);

        amount.text = String.Format(Lang.instance.timeXs, GSPowerupManager.GetPowerupParams(pType,
            pLevel).duration); 

        // The level requirement only toggles the notice; the buttons below depend on pLevel alone.
        if (playerLevel >= requiredLevel) //Checks if player has higher Player Level to buy/upgrade
        {
            reqLvGO.SetActive(false);
        }
        else
        {
            reqLvGO.SetActive(true);
            reqLv.text = string.Format(Lang.instance.required_level, requiredLevel);
        }

        // The number of stars shown equals pLevel, and the skull price index equals pLevel, so
        // level 1 shows powerupPriceSkull[pType][1]. The coin button stays for levels 0 and 1,
        // only skulls remain at level 2, level 3 hides both buttons, and any other level throws.
        switch (pLevel)
        {
            case 0: //Powerup level is 0
                buyNormal.SetActive(true);
                buySkull.SetActive(true);
                valueNormal.text = DWShopInfo.powerupPriceNormal[pType].ToString();
                valueSkulls.text = DWShopInfo.powerupPriceSkull[pType][0].ToString();
                buyUpgradeText.text = Lang.instance.buy;
                star1.SetActive(false);
                star2.SetActive(false);
                star3.SetActive(false);
                break;
            case 1: //Powerup level is 1
                buyNormal.SetActive(true);
                buySkull.SetActive(true);
                valueSkulls.text = DWShopInfo.powerupPriceSkull[pType][1].ToString();
                buyUpgradeText.text = Lang.instance.upgrade;
                star1.SetActive(true);
                star2.SetActive(false);
                star3.SetActive(false);
                break;
            case 2: //Powerup level is 2
                buyNormal.SetActive(false);
                buySkull.SetActive(true);
                valueSkulls.text = DWShopInfo.powerupPriceSkull[pType][2].ToString();
                buyUpgradeText.text = Lang.instance.upgrade;
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(false);
                break;
            case 3: //Powerup level maxed out
                buyNormal.SetActive(false);
                buySkull.SetActive(false);
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);
                break;
            default:
                throw new Exception("Unsupported powerup level!");
        }
        // A pending upgrade hands the entry to the countdown view; otherwise the countdown is
        // hidden.
        if (PlayerInfo.isUpdatePending(this.pType))
        {
            upgradeCooldown.Setup(this.pType, this);
        }
        else
        {
            upgradeCooldown.gameObject.SetActive(false);
        }
    }
}
