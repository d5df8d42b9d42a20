/*
 * UI tile for one tier of one achievement. Setup reads the achievement's state to fill the
 * description, progress bar, reward amount and icon, and to show the claim or share button. Start
 * runs Setup, and each click handler reruns it after changing that state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSAchievementTile : MonoBehaviour {

	public Text textDescription;
	public Text textProgress;
	public Text textRewardAmount;
	public Image imageRewardIcon;
	public Image imageProgress;
	public GameObject imageDoneSash;
	public Button buttonClaim;
	public Button buttonShare;

	public Achievements.Type type;
	public int tier;

	private Achievement achievement;

	void Start() {
		Setup();
	}

	public void Setup() {
		achievement = Achievements.GetByType(type);

		if(imageDoneSash != null)
			imageDoneSash.SetActive(achievement.IsUnlocked(tier));
		// Share appears only after the tier is unlocked and claimed but not yet shared; claim
		// shows between unlock and claim.
		buttonShare.gameObject.SetActive(achievement.IsUnlocked(tier) && !achievement.IsShared(tier) && 
		                                 achievement.IsClaimed(tier));
		buttonClaim.gameObject.SetActive(achievement.IsUnlocked(tier) && !achievement.IsClaimed(tier));
		
		textDescription.text = achievement.GetDescription(tier);

		if(textProgress != null)
			textProgress.text = "" + Achievements.GetProgressAmount(type, tier);
		
		textRewardAmount.text = achievement.reward[tier].amountOrId.ToString();
		imageProgress.fillAmount = Achievements.GetProgressPercent(type, tier);

		imageRewardIcon.overrideSprite = DWIconManager.instance.GetRewardPictogram(achievement.reward[tier]);
	}

	public void OnClickClaim() {
		achievement.ClaimReward(tier);
		Setup();
		// After a claim, player data is saved and the whole menu refreshed; sharing only refreshes
		// this tile.
		PlayerInfo.Save();
		GSMenuManager.instance.Refresh();
	}

	public void OnClickShare() {
		achievement.Share(tier);
		Setup();
	}
}
