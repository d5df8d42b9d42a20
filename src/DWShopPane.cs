/*
 * Menu pane that hands shop work to a DWShopController. Showing the pane re-initialises the shop,
 * each tab method selects a tab by the controller's index constant, and restoring purchases
 * re-initialises the shop when the restore finishes.
 */
using UnityEngine;

public sealed class DWShopPane
    : DWMenuPane
{
    public DWShopController shop;

    public override void HardwareBackAction()
    {
        DWMenuController.instance.BackAction(this);
    }

    public override void Show()
    {
        base.Show();
        Setup();
    }

    public void Setup()
    {
        shop.Init();
    }

    void RestoreClick()
    {
        // The handler is declared before it is assigned so the lambda can unsubscribe itself. It
        // therefore runs once per restore and rebuilds the shop whether or not the restore
        // succeeded.
        System.Action<bool> restoreHandler = null;
        restoreHandler = (bool success) =>
        {         
            Unibiller.onTransactionsRestored -= restoreHandler;
            shop.Init();
        };

        Unibiller.onTransactionsRestored += restoreHandler;
        Unibiller.restoreTransactions();
    }

    public void SetWeaponTab()
    {
        shop.SetTab(DWShopController.WEAPON_TAB_INDEX);
    }

    public void SetSupportTab()
    {
        shop.SetTab(DWShopController.SUPPORT_TAB_INDEX);
    }

    public void SetAmmoTab()
    {
        shop.SetTab(DWShopController.AMMO_TAB_INDEX);
    }

    public void SetPowerupTab()
    {
        shop.SetTab(DWShopController.POWERUP_TAB_INDEX);
    }

    public void SetCoinsTab()
    {
        shop.SetTab(DWShopController.COINS_TAB_INDEX);
    }

    public void SetClothingTab()
    {
        shop.SetTab(DWShopController.CLOTHING_TAB_INDEX);
    }
}
