/*
 * Popup showing a chapter's two rewards. Setup fills the icon, name and amount texts and makes the
 * view visible. While it is enabled, the hardware back button closes it.
 */
using UnityEngine;

public class DWStageRewardView : MonoBehaviour, IHardwareBackable
{

    private bool _isVisible = false;
    public bool isVisible { get { return _isVisible; } }

    public SpriteRenderer reward1;
    public SpriteRenderer reward2;

    public TextMesh reward1name;
    public TextMesh reward2name;

    public TextMesh reward1amount;
    public TextMesh reward2amount;

    public void Setup(DWChapter ch)
    {
        _isVisible = true;
        gameObject.SetActive(true);


        // The chapter's reward list needs at least two entries, and only the first two are shown.
        GSReward rew1 = ch.GetReward()[0];
        GSReward rew2 = ch.GetReward()[1];

        reward1.sprite = DWIconManager.instance.GetRewardIcon(rew1);
        reward2.sprite = DWIconManager.instance.GetRewardIcon(rew2);

        // The reward type cast to int indexes Lang's name and format arrays, so they need an entry
        // for every type.
        reward1name.text = Lang.instance.rewardNames[(int)rew1.rewardType];
        reward2name.text = Lang.instance.rewardNames[(int)rew2.rewardType];

        // amountOrId fills the format string, whether it holds a count or an id.
        reward1amount.text = string.Format(Lang.instance.rewardAmountFormat[(int)rew1.rewardType], rew1.amountOrId);
        reward2amount.text = string.Format(Lang.instance.rewardAmountFormat[(int)rew2.rewardType], rew2.amountOrId);

        gameObject.SetActive(true);
    }

    void Close()
    {
        // Close also clears TutorialManager.canEscape before hiding.
        TutorialManager.canEscape = false;
        gameObject.SetActive(false);
        _isVisible = false;
    }

    void OnEnable()
    {
        HardwareBackHandler.Register(this);
    }

    void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    public void HardwareBackAction()
    {
        Close();
    }
}
