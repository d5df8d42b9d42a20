/*
 * Base for menu panes. Show activates the pane, registers it with the hardware-back handler, and
 * refreshes the achievement badge and the low-ammo warning (shown below LOW_AMMO_WARNING_AMOUNT).
 * Hide deregisters, then deactivates. The click handlers switch panes through the controller, so
 * the pane being left goes on its back stack.
 */
using UnityEngine;

public abstract class DWMenuPane : MonoBehaviour, IHardwareBackable
{
    public GameObject newAchievementIcon;
    public TextMesh newAchievementAmount;
    public GameObject lowAmmoWarning;

    public abstract void HardwareBackAction();

    public virtual void Show()
    {
        gameObject.SetActive(true);

        HardwareBackHandler.Register(this);

        //Update achievement completion indicators
        if (newAchievementIcon != null)
            newAchievementIcon.SetActive(Achievements.GetUnclaimedCount() > 0);

        if (newAchievementAmount != null)
            newAchievementAmount.text = Achievements.GetUnclaimedCount().ToString();

        // Update low ammo indicator
        if (lowAmmoWarning != null)
			lowAmmoWarning.SetActive(PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot) < DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT);
    }

    public virtual void Hide()
    {
        HardwareBackHandler.Deregister(this);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Goes home through the controller, which also clears the back stack.
    /// </summary>
    public virtual void HomeClick()
    {
        DWMenuController.instance.BackToHomeAction(this);
        HardwareBackHandler.Reset();
    }

    protected virtual void AchievClick()
    {
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.achiev);
    }

    protected virtual void SettingsClick()
    {
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.settings);
    }

    protected virtual void DailyFreeClick()
    {
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.dailyfree);
    }
}
