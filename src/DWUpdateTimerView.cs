/*
 * Shows the countdown and skull skip price for a pending weapon or powerup upgrade. Setup records
 * which object to track and which item view to refresh, then activates the object; OnEnable starts
 * a coroutine that polls the upgrade once a second until it is no longer pending, then hides
 * itself, refreshes the parent and saves. SkipClick pays the current price to finish the wait at
 * once.
 */
using System;
using UnityEngine;
using System.Collections;

public sealed class DWUpdateTimerView : MonoBehaviour {

    const float SkipPriceRatio = DWShopInfo.skipPriceSkullsPerSecond;

    bool isForWeapon;
    int objType;
	DWItemView parent;

    public TextMesh timer;
    public TextMesh skipPriceDisplay;

	int skipPrice;

    public void Setup(WeaponType wType, DWItemView parent) {
        isForWeapon = true;
        Setup((int) wType, parent);
    }
    
    public void Setup(PowerupType pType, DWItemView parent) {
        isForWeapon = false;
        Setup((int) pType, parent);
    }

    private void Setup(int oType, DWItemView parent) {
        this.parent = parent;
        objType = oType;
        // The fields are set before activation because OnEnable starts the timer right away; if
        // the object is already active, the running loop picks up the new fields on its next pass.
        gameObject.SetActive(true);
    }

    void OnEnable() {
        StartCoroutine(UpdateTimer());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    void SkipClick() {
        if(PlayerInfo.TryToSpendSkulls(skipPrice))
        {
            StopAllCoroutines();
            if(isForWeapon)
            {
                PlayerInfo.SkipWeaponUpgradeWaitTime((WeaponType)objType);
            }
            else
            {
                PlayerInfo.SkipUpgradeWaitingTime((PowerupType)objType);
            }

            parent.Init();
            gameObject.SetActive(false);
        }
    }

    IEnumerator UpdateTimer()
    {
        bool someTimeLeft = true;
        TimeSpan ts = TimeSpan.Zero;
        while (someTimeLeft)
        {
            if(isForWeapon)
            {
                PlayerInfo.CheckPendingWeaponUpgrades(false);
                if (PlayerInfo.isWeaponUpdatePending((WeaponType)objType))
                {
                    ts = PlayerInfo.GetWeaponUpdateRemainingTime((WeaponType)objType);
                }
                else
                {
                    someTimeLeft = false;
                }
            }
            else
            {
                PlayerInfo.CheckPendingPowerupUpgrades(false);
                if(PlayerInfo.isUpdatePending((PowerupType)objType))
                {
                    ts = PlayerInfo.GetUpdateRemainingTime((PowerupType)objType);
                }
                else
                {
                    someTimeLeft = false;
                }
            }

            // Truncated to whole skulls: 90 seconds left costs SkipPriceRatio * 90, rounded down.
            skipPrice = (int)(SkipPriceRatio * ts.TotalSeconds);

            skipPriceDisplay.text = skipPrice.ToString();

            // Hours is the hour part of the TimeSpan, so whole days are not shown.
            timer.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
            yield return new WaitForSeconds(1);
        }

        gameObject.SetActive(false);
        parent.Init();
        PlayerInfo.Save();
        PlayerPrefs.Save();
    }
}
