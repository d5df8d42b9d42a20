/*
 * Settings menu pane that shows and toggles graphics quality, automatic ammo buying, sound and
 * music state, and Facebook login. Setup rereads DWSettings and FacebookController into the
 * widgets. It runs on enable, after each click, and whenever UIController calls UpdateUI while the
 * pane is registered between OnEnable and OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public sealed class DWSettingsPane : DWMenuPane, IUIUpdatable
{
    public Text textAutoBuyAmmo;
    public Text textGraphics;
    public Text textFacebook;
    public Image imageSfxOn, imageSfxOff, imageSfxBackground, imageMusicOn, imageMusicOff, imageMusicBackground;
    public GameObject buttonRestorePurchases;

    public override void HardwareBackAction()
    {
        DWMenuController.instance.BackAction(this);
    }

    void Enable()
    {
        this.Show();
        Setup();
    }

    void OnEnable()
    {
        UIController.RegisterUpdatable(this);
        Setup();
        // The restore-purchases button is hidden on every enable.
        this.buttonRestorePurchases.SetActive(false);
    }

    void OnDisable()
    {
        UIController.UnregisterUpdatable(this);
    }

    public void UpdateUI()
    {
        Setup();
    }

    public void Setup()
    {
        textAutoBuyAmmo.text = DWSettings.autoBuyAmmo ? Lang.instance.on : Lang.instance.off;

        textGraphics.text = DWSettings.graphics == DWSettings.Quality.High ? Lang.instance.graphicsHigh :
                DWSettings.graphics == DWSettings.Quality.Medium ? Lang.instance.graphicsMedium :
                Lang.instance.graphicsLow;

        imageSfxOn.gameObject.SetActive(DWSettings.sfx_on);
        imageSfxOff.gameObject.SetActive(!DWSettings.sfx_on);
        // The bar shows the volume only while sound is on, and is empty when sound is off.
        imageSfxBackground.fillAmount = DWSettings.sfx_on ? DWSettings.sfx_volume : 0;
        imageMusicOn.gameObject.SetActive(DWSettings.music_on);
        imageMusicOff.gameObject.SetActive(!DWSettings.music_on);
        imageMusicBackground.fillAmount = DWSettings.music_on ? DWSettings.music_volume : 0;

        textFacebook.text = FacebookController.IsLoggedIn() ? Lang.instance.on : Lang.instance.off;
    }

    public void QualityClick()
    {
        // Steps the integer value down with wraparound: 2 → 1 → 0 → 2.
        DWSettings.graphics = (DWSettings.Quality)(((int)DWSettings.graphics + 2) % 3);
        DWSettings.Save();
        Setup();
    }

    public void AutoBuyAmmoClick()
    {
        DWSettings.autoBuyAmmo = !DWSettings.autoBuyAmmo;
        Setup();
    }

    /// <summary>
    /// Blocks a second login or logout while one is pending, and is cleared when
    /// WaitForLoginStatusChange ends.
    /// </summary>
    bool logging;

    public void FacebookLogInOutClick()
    {
        if (logging) return;

        logging = true;
        // Started before LogIn/LogOut because the coroutine runs up to its first yield at once, so
        // it records the status before the call can change it.
        StartCoroutine(WaitForLoginStatusChange());

        if (FacebookController.IsLoggedIn())
            FacebookController.LogOut();
        else
            FacebookController.LogIn();
    }


    IEnumerator WaitForLoginStatusChange()
    {
        var stat = FacebookController.IsLoggedIn();
        FacebookController.logInStatus = null;

        // A cancelled or failed login leaves the status as it was; its callback sets logInStatus.
        while (FacebookController.IsLoggedIn() == stat && FacebookController.logInStatus == null)
            yield return null;

        // Waits one extra frame before every registered updatable refreshes.
        yield return null;
        UIController.UpdateAll();
        logging = false;
    }

    public void OnClickButtonRestorePurchases()
    {
        DWPurchaseManager.RestorePurchases();
    }
}
