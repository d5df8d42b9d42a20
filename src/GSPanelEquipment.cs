/*
 * Equipment menu pane that redraws its item views on enable and on Show, and unlocks a second
 * weapon or support slot. A permanent unlock costs 500 skulls. The daily variant plays a rewarded
 * video and, once the video-shown event sets rewardAvailable, enables the slot for 86400 seconds
 * (24 hours).
 */
using UnityEngine;
using System.Collections;

public sealed class GSPanelEquipment : DWMenuPane
{
    public DWItemView[] equipmentItemViews;
    /// <summary>
    /// Set by the rewarded-video event, which is subscribed only while the pane is enabled; cleared
    /// after GiveReward grants the slot.
    /// </summary>
    bool rewardAvailable=false;

    public override void HardwareBackAction()
    {
    }

    void OnEnable()
    {
        MoPubManager.onRewardedVideoShownEvent += EnableReward;
        Setup();
    }

    void OnDisable()
    {
        MoPubManager.onRewardedVideoShownEvent -= EnableReward;
    }

    void EnableReward(string reward) { rewardAvailable = true; }

    public override void Show()
    {
        base.Show();
        Setup();
    }

    public void Setup()
    {
        PlayerInfo.CheckPendingPowerupUpgrades(false);
        PlayerInfo.CheckPendingWeaponUpgrades(false);

        for (int i = 0; i < equipmentItemViews.Length; ++i)
            equipmentItemViews[i].Init();
    }

    public void PlayClick()
    {
        DWMenuController.instance.Play(this, PlayAction.Default);
    }

    public void UnlockSecondWepClick()
    {
        // Nothing changes unless the skulls are actually spent; Save runs before Setup redraws the
        // views.
        if (PlayerInfo.TryToSpendSkulls(500))
        {
            DWEquipmentManager.EnableSecondWeaponSlot();
            DWEquipmentManager.Save();
            Setup();
        }
    }

    public void UnlockSecondSupportSlot()
    {
        if (PlayerInfo.TryToSpendSkulls(500))
        {
            DWEquipmentManager.EnableSecondSupportSlot();
            DWEquipmentManager.Save();
            Setup();
        }
    }

    void DailyUnlock2ndWeaponClick()
    {
        // Started by name so the int argument reaches GiveReward: 0 is the weapon slot, 1 the
        // support slot.
        StartCoroutine("GiveReward", 0);
    }

    void DailyUnlock2ndSupportClick()
    {
        StartCoroutine("GiveReward", 1);
    }

    IEnumerator GiveReward(int type)
    {
        AdManager.ShowVideo(false);

        // Polls every frame until the video-shown event flips rewardAvailable.
        while (!rewardAvailable)
        {
            yield return null;

        }

        if (type == 0)
        {
            DWEquipmentManager.TimedEnableSecondWeaponSlot(86400);
            DWEquipmentManager.Save();

            rewardAvailable = false;
        }

        else if (type == 1)
        {
            DWEquipmentManager.TimedEnableSecondSupportSlot(86400);
            DWEquipmentManager.Save();

            rewardAvailable = false;
        }
        
        yield return new WaitForSeconds(0.5f);
        // After a half-second pause, Show runs base.Show and Setup again so the views pick up the
        // new slot.
        Show();
    }
}
