using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's level and, after a level gained in a run, what that level gave.
/// </summary>
public class GSPopupLevelUp : GSPopup
{
	public Text textLevel;
	public Text textRewards;

	public bool showRewardsForGainedLevel;

	void OnEnable() {
		textLevel.text = string.Empty + PlayerInfo.Level;
		textRewards.text = showRewardsForGainedLevel ? DWPlayerLevelManager.GetRewardForLevel(PlayerInfo.Level).ToPrintableString() : string.Empty;
	}
}
