/*
 * Shows one tier of one achievement, and Init fills every part of it from the Achievements data.
 * The done marker follows the unlock state, and the claim button shows once the tier is unlocked
 * and still unclaimed. The share button shows only after claiming and before sharing. Both click
 * handlers change that state and then call Init again, so the buttons move to the next step at
 * once.
 */
using UnityEngine;

public sealed class DWAchievView : DWItemView {
	public Achievements.Type achievType;
    public int tier;
    public GameObject doneGO;
    public GameObject fbShareButton;
    public GameObject claimButton;
    public TextMesh description;
	public TextMesh progressText;
	public Renderer achievBG;
	public SpriteRenderer rewardIcon;
	public TextMesh rewardAmount;
    Achievement thisAchiev;

    public override void Init()
    {
        thisAchiev = Achievements.GetByType(achievType);

        doneGO.SetActive(thisAchiev.IsUnlocked(tier));
        fbShareButton.SetActive(thisAchiev.IsUnlocked(tier) && !thisAchiev.IsShared(tier) && thisAchiev.IsClaimed(tier));
        claimButton.SetActive(thisAchiev.IsUnlocked(tier) && !thisAchiev.IsClaimed(tier));

        description.text = thisAchiev.GetDescription(tier);
        progressText.text = Achievements.GetProgressAmount(achievType, tier).ToString();
        achievBG.material.SetFloat("_Progress", Achievements.GetProgressPercent(achievType, tier));
        rewardIcon.sprite = DWIconManager.instance.GetRewardIcon(thisAchiev.reward[tier]);
        rewardAmount.text = thisAchiev.reward[tier].amountOrId.ToString();
    }
    void ClaimClick()
    {
        thisAchiev.ClaimReward(tier);
        Init();
        // The reward type isn't checked here, so the skull, bullet and coin displays are all
        // refreshed after a claim.
        DWUIUpdater.UpdateSkulls();
        DWUIUpdater.UpdateBullets();
        DWUIUpdater.UpdateCoins();
    }
    void ShareClick()
    {
        thisAchiev.Share(tier);
        Init();
    }
}
