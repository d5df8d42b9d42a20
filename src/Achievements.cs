/*
 * Keeps one tiered achievement object per tracked statistic in a static dictionary keyed by enum
 * value, and exposes lookup, unlocking, progress and persistence through static methods. Init or
 * Load must run before the other calls, because almost every accessor indexes the dictionary
 * directly. Progress enters through TryUnlocking for a single amount, or through RefreshTiers for
 * the running totals held by Stats. Both hand the amount to the achievement's TryToAdvance until
 * it stops advancing. Save writes completed and claimed flags as two semicolon-separated strings
 * in a fixed type order, and Load reads them back in that same order.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Achievements
{
    /// <summary>
    /// The integer value of each member is its dictionary key. Init gives ConsecutiveDays, Losses,
    /// Wins and END no entry, so accessors that index the dictionary throw KeyNotFoundException for
    /// them.
    /// </summary>
    public enum Type
    {
        Coins = 0,
        Skulls,
        Distance,
        Kills,
        CoinsTotal,
        SkullsTotal,
        KillsTotal,
        CoinsSpent,
        SkullsSpent,
        ConsecutiveDays,
        Losses,
        Wins,
        END
    }

    /// <summary>
    /// Completed-tier flags are stored under this key, and claimed-tier flags under the same key
    /// with ".cl" appended.
    /// </summary>
    private const string prefsKey  = "Achievs";

    /// <summary>
    /// Filled by Init with the static instances below. Running Init again stores the same objects,
    /// so their tier state is not replaced.
    /// </summary>
    private static Dictionary<int, Achievement> achievs = new Dictionary<int, Achievement>();

    /// <summary>
    /// Each definition pairs a threshold array with a reward array of the same length, giving one
    /// crystal reward per tier in ascending order. The description is a format string with one {0}
    /// slot and line breaks.
    /// </summary>
    private static Achievement coinsSingleRunAchiev = new Achievement
        (
            "Collect coins",
            "Collect\n{0}\ncoins\nin one run",
            new int[] { 100, 500, 1500, 3000, 6000, 12000, 24000 },
            Type.Coins, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 5),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );
    /// <summary>
    /// Cumulative counterpart: RefreshTiers advances it from Stats.OverallCoins instead of a single
    /// run's value.
    /// </summary>
    private static Achievement coinsTotalAchiev = new Achievement
        (
            "Collect coins",
            "Collect\n{0}\ncoins total",
            new int[] { 5000, 20000, 100000, 500000, 1000000, 5000000 },
            Type.CoinsTotal, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 5),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 50),
            }
        );
    /// <summary>
    /// RefreshTiers advances it from Stats.CoinsSpent.
    /// </summary>
    private static Achievement coinsSpentAchiev = new Achievement
        (
            "Spend coins",
            "Spend\n{0}\ncoins\nin shop",
            new int[] { 1000, 3000, 9000, 27000, 80000, 250000, 700000 },
            Type.CoinsSpent, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 5),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );

    /// <summary>
    /// Stored under Type.Skulls even though its texts say crystals.
    /// </summary>
    private static Achievement skullsSingleRunAchiev = new Achievement
        (
            "Collect crystals",
            "Collect\n{0}\ncrystals\nin single run",
            new int[] { 50, 100, 150, 200, 250, 300, 500 },
            Type.Skulls, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 15),
                new GSReward(GSRewardType.Crystals, 30),
                new GSReward(GSRewardType.Crystals, 40),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 80),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );
    private static Achievement skullsTotalAchiev = new Achievement
        (
            "Collect crystals",
            "Collect\n{0}\ncrystals\ntotal",
            new int[] { 100, 500, 1000, 5000, 10000, 20000 },
            Type.SkullsTotal, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 15),
                new GSReward(GSRewardType.Crystals, 30),
                new GSReward(GSRewardType.Crystals, 40),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );
    private static Achievement skullsSpentAchiev = new Achievement
        (
            "Spend crystals",
            "Spend\n{0}\ncrystals",
            new int[] { 100, 500, 1000, 5000, 10000, 20000 },
            Type.SkullsSpent, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 15),
                new GSReward(GSRewardType.Crystals, 30),
                new GSReward(GSRewardType.Crystals, 40),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );

    /// <summary>
    /// Has eight tiers, from 100 to 100000, the most of any definition here.
    /// </summary>
    private static Achievement distanceSingleRunAchiev = new Achievement
        (
            "Distance",
            "Run\n{0}m\nin one run",
            new int[] { 100, 1000, 2500, 5000, 10000, 20000, 50000, 100000 },
            Type.Distance, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 5),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 15),
                new GSReward(GSRewardType.Crystals, 30),
                new GSReward(GSRewardType.Crystals, 40),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
                new GSReward(GSRewardType.Crystals, 150),
            }
        );


    /// <summary>
    /// Single-run kill definition under Type.Kills; RefreshTiers does not advance it.
    /// </summary>
    private static Achievement zombiesKilledAchiev = new Achievement
        (
            "Kill mutants",
            "Kill\n{0}\nmutants\nin single run",
            new int[] { 500, 1000, 1500, 2000, 2500, 3000, 5000 },
            Type.Kills, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 5),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 20),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
            }
        );
    private static Achievement zombiesKilledTotalAchiev = new Achievement
        (
            "Kill mutants",
            "Kill\n{0}\nmutants\ntotal",
            new int[] { 3500, 10000, 15000, 25000, 50000, 100000, 200000 },
            Type.KillsTotal, new GSReward[]
            {
                new GSReward(GSRewardType.Crystals, 10),
                new GSReward(GSRewardType.Crystals, 15),
                new GSReward(GSRewardType.Crystals, 30),
                new GSReward(GSRewardType.Crystals, 40),
                new GSReward(GSRewardType.Crystals, 50),
                new GSReward(GSRewardType.Crystals, 100),
                new GSReward(GSRewardType.Crystals, 150),
            }
        );

    /// <summary>
    /// Throws KeyNotFoundException for a type Init did not register, and passes tier through
    /// without a range check.
    /// </summary>
    public static string GetName(Type type, int tier)
    {
        return achievs[(int)type].GetName(tier);
    }

    /// <summary>
    /// Unlike the other accessors, this one accepts unregistered types and returns 0 for them, for
    /// example for Wins.
    /// </summary>
    public static int GetNumberOfTiers(Type type)
    {
        if (!achievs.ContainsKey((int)type)) return 0;

        return achievs[(int)type].tiers.Length;
    }

    public static string GetDescription(Type type, int tier)
    {
        return achievs[(int)type].GetDescription(tier);
    }

    /// <summary>
    /// DebugOptions.allAchievsUnlocked short-circuits before the lookup, so with it set even an
    /// unregistered type reports unlocked.
    /// </summary>
    public static bool IsUnlocked(Type type, int tier)
    {
        return DebugOptions.allAchievsUnlocked || achievs[(int)type].IsUnlocked(tier);
    }

    /// <summary>
    /// The empty loop calls TryToAdvance with the same amount until it returns false, so one call
    /// can pass several thresholds. With shouldSaveAfter false, the new flags stay only in memory
    /// until a later Save.
    /// </summary>
    public static void TryUnlocking(Type type, long amount = 1, bool shouldSaveAfter = true)
    {
        // Clamps only from above. For example, 5000000000 becomes 2147483647 before it reaches
        // TryToAdvance.
        int clampedAmount = amount > int.MaxValue ? int.MaxValue : (int)amount;
        while (achievs[(int)type].TryToAdvance(clampedAmount))
        {
        }
        
		if (shouldSaveAfter)
		    Save();
    }

    public static Achievement GetByType(Type achievType)
    {
        return achievs[(int)achievType];
    }

    /// <summary>
    /// Registers nine definitions under their enum values.
    /// </summary>
    public static void Init()
    {
        achievs[(int)Type.Coins] = coinsSingleRunAchiev;
        achievs[(int)Type.CoinsTotal] = coinsTotalAchiev;
        achievs[(int)Type.CoinsSpent] = coinsSpentAchiev;
        achievs[(int)Type.Skulls] = skullsSingleRunAchiev;
        achievs[(int)Type.SkullsTotal] = skullsTotalAchiev;
        achievs[(int)Type.SkullsSpent] = skullsSpentAchiev;
        achievs[(int)Type.Distance] = distanceSingleRunAchiev;
        achievs[(int)Type.Kills] = zombiesKilledAchiev;
        achievs[(int)Type.KillsTotal] = zombiesKilledTotalAchiev;
    }

    /// <summary>
    /// Builds one string from completedTiers and one from claimedTiers. Each has a
    /// semicolon-terminated segment per type in the order Coins, CoinsTotal, CoinsSpent, Skulls,
    /// SkullsTotal, SkullsSpent, Distance, Kills, KillsTotal. Load reads segments by position, so
    /// this order must stay identical in both methods.
    /// </summary>
    public static void Save()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendCollection(achievs[(int)Type.Coins].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.CoinsTotal].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.CoinsSpent].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Skulls].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.SkullsTotal].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.SkullsSpent].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Distance].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Kills].completedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.KillsTotal].completedTiers).Append(';');
        SecurePrefs.SetString(prefsKey, sb.ToString());

        // The same builder is reused for the claimed flags, so it is cleared once the first string
        // has been stored.
        sb.Clear();
        sb.AppendCollection(achievs[(int)Type.Coins].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.CoinsTotal].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.CoinsSpent].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Skulls].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.SkullsTotal].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.SkullsSpent].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Distance].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.Kills].claimedTiers).Append(';');
        sb.AppendCollection(achievs[(int)Type.KillsTotal].claimedTiers).Append(';');
        SecurePrefs.SetString(prefsKey + ".cl", sb.ToString());
    }

    /// <summary>
    /// Calls Init first so the dictionary is filled before flags are written into it. Each segment
    /// is split into characters and written into the flags by index, and any character other than
    /// '0' reads as true. After both strings are applied, CalcTier runs on every achievement so its
    /// current tier reflects the loaded flags.
    /// </summary>
    public static void Load()
    {
        Init();

        // The default holds nine all-zero segments for when nothing has been saved. A string
        // written by Save ends in a semicolon, so Split yields a tenth empty segment that these
        // reads by index 0 to 8 ignore.
        string[] sSegments = SecurePrefs.GetString(prefsKey, "0000000;000000;0000000;0000000;000000;000000;000000;0000000;0000000").Split(';');
        char[] chars = sSegments[0].ToCharArray();
        // The loop bound comes from the stored segment, not from the flag array.
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Coins].completedTiers[i]               = chars[i] == '0' ? false : true;
        chars = sSegments[1].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.CoinsTotal].completedTiers[i]          = chars[i] == '0' ? false : true;
        chars = sSegments[2].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.CoinsSpent].completedTiers[i]          = chars[i] == '0' ? false : true;
        chars = sSegments[3].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Skulls].completedTiers[i]              = chars[i] == '0' ? false : true;
        chars = sSegments[4].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.SkullsTotal].completedTiers[i]         = chars[i] == '0' ? false : true;
        chars = sSegments[5].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.SkullsSpent].completedTiers[i]         = chars[i] == '0' ? false : true;
        chars = sSegments[6].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Distance].completedTiers[i]            = chars[i] == '0' ? false : true;
        chars = sSegments[7].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Kills].completedTiers[i]               = chars[i] == '0' ? false : true;
        chars = sSegments[8].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.KillsTotal].completedTiers[i]          = chars[i] == '0' ? false : true;

        // Uses the same layout as above, read from the ".cl" key into claimedTiers.
        sSegments = SecurePrefs.GetString(prefsKey + ".cl", "0000000;000000;0000000;0000000;000000;000000;000000;0000000;0000000").Split(';');
        chars = sSegments[0].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Coins].claimedTiers[i]                = chars[i] == '0' ? false : true;
        chars = sSegments[1].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.CoinsTotal].claimedTiers[i]           = chars[i] == '0' ? false : true;
        chars = sSegments[2].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.CoinsSpent].claimedTiers[i]           = chars[i] == '0' ? false : true;
        chars = sSegments[3].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Skulls].claimedTiers[i]           = chars[i] == '0' ? false : true;
        chars = sSegments[4].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.SkullsTotal].claimedTiers[i]      = chars[i] == '0' ? false : true;
        chars = sSegments[5].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.SkullsSpent].claimedTiers[i]      = chars[i] == '0' ? false : true;
        chars = sSegments[6].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Distance].claimedTiers[i]         = chars[i] == '0' ? false : true;
        chars = sSegments[7].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.Kills].claimedTiers[i]            = chars[i] == '0' ? false : true;
        chars = sSegments[8].ToCharArray();
        for (int i = 0; i < chars.Length; ++i)
            achievs[(int)Type.KillsTotal].claimedTiers[i]       = chars[i] == '0' ? false : true;

        foreach (var achiev in achievs.Values)
            achiev.CalcTier();
    }

    /// <summary>
    /// Re-feeds the cumulative types from the running totals in Stats, clamping each long to
    /// int.MaxValue, and loops TryToAdvance until it returns false. It does not call Save.
    /// </summary>
    public static void RefreshTiers()
    {
        foreach (var achiev in achievs.Values)
        {
            switch (achiev.achievType)
            {
                case Type.CoinsTotal:
                    while (achiev.TryToAdvance((int)(Stats.OverallCoins > int.MaxValue ? int.MaxValue :  Stats.OverallCoins)));
                    break;
                case Type.SkullsTotal:
                    while (achiev.TryToAdvance((int)(Stats.OverallSkulls > int.MaxValue ? int.MaxValue :  Stats.OverallSkulls)));
                    break;
                case Type.KillsTotal:
                    while (achiev.TryToAdvance((int)(Stats.OverallZombiesKilled > int.MaxValue ? int.MaxValue : Stats.OverallZombiesKilled)));
                    break;
                case Type.SkullsSpent:
                    while (achiev.TryToAdvance((int)(Stats.SkullsSpent > int.MaxValue ? int.MaxValue : Stats.SkullsSpent)));
                    break;
                case Type.CoinsSpent:
                    while (achiev.TryToAdvance((int)(Stats.CoinsSpent > int.MaxValue ? int.MaxValue : Stats.CoinsSpent)));
                    break;
                // Single-run types are not advanced from Stats.
                case Type.Coins:
                case Type.Skulls:
                case Type.Distance:
                case Type.Kills:
                break;

                // Reached only by a registered type without a case above; each of the nine types
                // Init registers has one.
                default:
                throw new System.NotImplementedException("Achievement type " + achiev.achievType + " is not implemented yet!");
            }
        }
    }

    /// <summary>
    /// Resets every registered achievement in memory only; the saved strings keep their values
    /// until Save runs.
    /// </summary>
    public static void Reset()
    {
        foreach (var kvp in achievs)
        {
            kvp.Value.Reset();
        }
    }

    /// <summary>
    /// CalcTier runs first so the tier check sees current flags, and a tier above the current one
    /// reports 0. Single-run types report the full threshold once unlocked and 0 otherwise.
    /// Cumulative types report the threshold once unlocked, else the Stats total minus CalcVal(tier
    /// - 1). This uses the achievement's own IsUnlocked, so the debug flag does not apply here.
    /// </summary>
    public static long GetProgressAmount(Type achievType, int tier)
    {
        achievs[(int)achievType].CalcTier();

        if (tier > achievs[(int)achievType].tier)
            return 0;

        Achievement targetAchiev = achievs[(int)achievType];

        switch (achievType)
        {
            case Type.Coins:
            case Type.Skulls:
            case Type.Distance:
            case Type.Kills:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : 0;

            case Type.CoinsTotal:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : Stats.OverallCoins - targetAchiev.CalcVal(tier - 1);

            case Type.SkullsTotal:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : Stats.OverallSkulls - targetAchiev.CalcVal(tier - 1);

            case Type.KillsTotal:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : Stats.OverallZombiesKilled - targetAchiev.CalcVal(tier - 1);

            case Type.CoinsSpent:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : Stats.CoinsSpent - targetAchiev.CalcVal(tier - 1);

            case Type.SkullsSpent:
                return targetAchiev.IsUnlocked(tier) ? targetAchiev.tiers[tier] : Stats.SkullsSpent - targetAchiev.CalcVal(tier - 1);

            case Type.ConsecutiveDays:
                return 0;

            case Type.Losses:
                return 0;
                
            case Type.Wins:
                return 0;

            default:
                throw new System.Exception("Unsupported achievement type: " + achievType);
        }
    }

    /// <summary>
    /// Divides as float and clamps to 0..1. For example, an amount of 10000 for CoinsTotal tier 1,
    /// whose threshold is 20000, gives 0.5, and a negative amount gives 0.
    /// </summary>
    public static float GetProgressPercent(Type achievType, int tier)
    {
        return Mathf.Clamp01((float)GetProgressAmount(achievType, tier) / achievs[(int)achievType].tiers[tier]);
    }

    /// <summary>
    /// Counts, across all registered types, the tiers below each achievement's current tier that
    /// are completed but not claimed. Tiers at or above the current tier are never counted.
    /// </summary>
    public static int GetUnclaimedCount()
    {
        int count = 0;
        foreach (var achiev in achievs.Values)
        {
            for (int i = 0; i < achiev.tier; ++i)
            {
                if (achiev.completedTiers[i] && !achiev.claimedTiers[i])
                    count++;
            }
        }
        return count;
    }
}
