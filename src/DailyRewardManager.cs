/*
 * Daily reward streak over a five-entry table. The next reward time and last claimed tier persist
 * together in SecurePrefs as "binaryTime;tier". GetRewardTier judges from the UTC clock whether a
 * reward is due and at which tier. ClaimReward awards it, records the tier and sets the next time
 * one day ahead.
 */
using UnityEngine;
using System;

public class DailyRewardManager : MonoBehaviour {
    private const string DAILY_REWARD_KEY = "ab88fcd54d41ef78c85a7505d1dfcbdbaa6b8e66";
	public static readonly DWReward[] dailyRewards = new DWReward[] {
		new DWReward(RewardType.BulletsExplo, 1000),
		new DWReward(RewardType.BulletsPiercing, 2000),
		new DWReward(RewardType.Grenade, 15),
		new DWReward(RewardType.Defibrilator, 10),
		new DWReward(RewardType.Skulls, 150),
	};
	
	public static DateTime nextRewardTime = new DateTime();
	public static int lastRewardTier = 0;
	
	public static void Save() {
		SecurePrefs.SetString(DAILY_REWARD_KEY, nextRewardTime.ToBinary() + ";" + lastRewardTier);
	}
	
	public static void Load() {
        // First launch seeds a record, making the first reward a day away.
        if(!PlayerPrefs.HasKey(DAILY_REWARD_KEY)) {
            SecurePrefs.SetString(DAILY_REWARD_KEY, (DateTime.UtcNow.AddDays(1)).ToBinary() + ";" + 0);
            PlayerPrefs.Save();
        }

        string[] v = SecurePrefs.GetString(DAILY_REWARD_KEY, (DateTime.UtcNow.AddDays(1)).ToBinary() + ";" + 0).Split(';');
		nextRewardTime = DateTime.FromBinary(long.Parse(v[0]));
		lastRewardTier = int.Parse(v[1]);
	}
	
	public static int GetRewardTier() {
		// Due from midnight of the nextRewardTime date, not the exact time. Example: claiming at
		// 20:00 on day 1 makes day 2 give the last tier plus one; from day 3 on, the streak resets
		// to tier 1.
		DateTime lastDay = nextRewardTime.AddDays(0).Date;
		DateTime nextDay = nextRewardTime.AddDays(1).Date;
		
		// Tier 5 stays 5 on each further consecutive day; 0 means not yet due.
		return DateTime.UtcNow > lastDay ? (DateTime.UtcNow < nextDay ? (lastRewardTier < 5 ? (lastRewardTier + 1) : 5) : 1)  : 0;
	}
	
	public static DWReward GetReward() {
		int tier = GetRewardTier();
        if(tier == 0) return null;
		return dailyRewards[tier - 1];
	}
	
    public static DWReward GetReward(int tier) {
        // Tiers 1 to 5 index the table directly; 0 returns null and other values throw.
        if(tier == 0) return null;
        return dailyRewards[tier - 1];
    }

	public static void ClaimReward() {
		// When nothing is due, the tier is still set to 0 in memory, but nothing is saved.
		lastRewardTier = GetRewardTier();
		if (lastRewardTier > 0) {
			DWReward reward = dailyRewards[lastRewardTier - 1];
			
			PlayerInfo.Award(reward);
			PlayerInfo.Save();
			
			nextRewardTime = DateTime.UtcNow.AddDays(1);

			Save();
			PlayerPrefs.Save();
		}
	}
}
