using System;

/// <summary>
/// A reward: an amount of a currency or item, or, for Weapon and Clothing, the WeaponType or
/// ClothingType index to unlock.
/// </summary>
[Serializable]
public class GSReward
{
	public GSRewardType rewardType;
	public int amountOrId;

	public GSReward(GSRewardType rewardType, int amountOrId)
	{
		this.rewardType = rewardType;
		this.amountOrId = amountOrId;
	}
}
