/*
 * Mode selection pane. Back returns to the previous pane on the controller's stack, story opens
 * the story pane, survival hands off to SelectSurvival, and showing the pane hides the map.
 */
using UnityEngine;

public sealed class DWModePane : DWMenuPane
{
    #region Hardware back.

    public override void HardwareBackAction()
    {
        DWMenuController.instance.BackAction(this);
    }

    #endregion

    private void StoryClick()
    {
        AudioControl.instance.StoryModeSelect();
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.story);
    }

    private void SurvivalClick()
    {
        DWMenuController.instance.SelectSurvival();
    }

    public override void Show()
    {
        base.Show();
        DWMenuController.HideMap();
    }
}
