using System;

/// <summary>
/// A reward of the older DW code: what an enemy pays when killed, or a daily reward.
/// </summary>
[Serializable]
public class DWReward
{
	public RewardType rewardType;
	public int amount;

	public DWReward(RewardType rewardType, int amount)
	{
		this.rewardType = rewardType;
		this.amount = amount;
	}
}
