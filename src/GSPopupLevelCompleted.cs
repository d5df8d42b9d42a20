/*
 * Fills the two reward slots of the level-completed popup from a chapter's rewards and, on each
 * enable, asks the tutorial controller for two steps in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPopupLevelCompleted : GSPopup
{
    public Image imageReward1;
    public Image imageReward2;
    public Text textReward1Name;
    public Text textReward2Name;
    public Text textReward1Amount;
    public Text textReward2Amount;

    public void Setup(DWChapter chapter) {
        // GetReward() is called once per slot and must return at least two rewards; only the first
        // two are shown.
        GSReward reward1 = chapter.GetReward()[0];
        GSReward reward2 = chapter.GetReward()[1];
        imageReward1.overrideSprite = DWIconManager.instance.GetRewardIcon(reward1);
        imageReward2.overrideSprite = DWIconManager.instance.GetRewardIcon(reward2);
        // Names are looked up by reward type, and amounts are shown as plain numbers.
        textReward1Name.text = Lang.instance.rewardNames[(int)reward1.rewardType];
        textReward2Name.text = Lang.instance.rewardNames[(int)reward2.rewardType];
        textReward1Amount.text = string.Empty + reward1.amountOrId;
        textReward2Amount.text = string.Empty + reward2.amountOrId;
    }

    void OnEnable() {
        GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickHideFirstCompleted);
        GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickHideSecondCompleted);
    }
}
