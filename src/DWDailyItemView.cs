using UnityEngine;

/// <summary>
/// The older menu's daily reward popup: the day reached in the series and the reward due.
/// </summary>
public class DWDailyItemView : MonoBehaviour
{
	public TextMesh day;
	public TextMesh reward;

	/// <summary>
	/// Called while a reward is due, before DWMenuController claims it.
	/// </summary>
	public void Init() {
		DWReward due = DailyRewardManager.GetReward();
		day.text = string.Empty + DailyRewardManager.GetRewardTier();
		reward.text = due.amount + " " + due.rewardType;
		gameObject.SetActive(true);
	}
}
