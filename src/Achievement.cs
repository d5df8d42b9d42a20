/*
 * Tracks a tiered achievement: tiers holds one threshold per tier, and parallel flag arrays record
 * which tiers are completed, shared and claimed. The constructor goes through Reset and
 * SetCompletion to CalcTier, so tier and totalTierVal exist before any other call. TryToAdvance
 * checks a progress value against the current tier's threshold.
 */
using System;
using UnityEngine;
using EventExtensions;


public class Achievement {
  /// <summary>
  /// Raised by TryToAdvance with the type, the zero-based tier just reached, and that tier's
  /// display name.
  /// </summary>
  public static event EventDelegate<Achievements.Type, int, string> UnlockedEvent;

  public int [] tiers;
  public int tier;
  public bool [] completedTiers;
  public bool [] sharedTiers;
  public bool [] claimedTiers;
  public string name;
  public string description;
  public Achievements.Type achievType;
  public GSReward [] reward;

  public int [] totalTierVal;
	
  public Achievement (string name, string description, int [] tiers, Achievements.Type achievType, GSReward [] reward) {
		this.name = name;
		this.description = description;
		this.tiers = tiers;
		this.achievType = achievType;
		this.reward = reward;

		Reset ();
	}

  private void CalcVals () {
    totalTierVal = new int[tiers.Length];
    int runningTotal = 0;
    for (int i = 0; i < totalTierVal.Length; i++) {
      totalTierVal[i] = runningTotal + tiers[i];
    }
  }

  public void CalcTier () {
    CalcVals ();
    tier = tiers.Length;
    for (int i = 0; i < tiers.Length; i++) {
      // The current tier is the first incomplete one; if every tier is complete, it is tiers.Length.
      if (!completedTiers[i]) { // not fully completed
        tier = i;
        break;
      }
    }
  }

  public virtual string GetName (int tier = 1) { 
    return name + " " + Helper.IntToRoman(tier);;
  }

  public virtual string GetCurrentTierName () {
    // tier is zero-based while the numerals start at one; with every tier done, this names one
    // past the last tier.
    return name + " " + Helper.IntToRoman(tier + 1);
  }

  public string GetDescription (int tier) {
    // description is a format string whose {0} is filled with the threshold of the given tier.
    return String.Format (description, tiers [tier]);
  }

  /// <summary>
  /// A negative tier gives 0, and a tier past the end is clamped, so with three tiers CalcVal(5)
  /// reads totalTierVal[2].
  /// </summary>
  public int CalcVal (int tier) {
    if (tier < 0)
      return 0;

    if (totalTierVal == null) CalcTier ();
    return totalTierVal [tier >= totalTierVal.Length ? totalTierVal.Length - 1: tier];
  }

  public bool TryToAdvance (int val) {
    // Moves at most one tier per call, so a value past several thresholds needs repeated calls.
    if (tier < tiers.Length && val >= CalcVal (tier)) {
      Achievement.UnlockedEvent.Fire (achievType, tier, GetName (tier + 1));
      completedTiers [tier] = true;
      tier++;
      return true;
    }
    return false;
  }

  public void SetCompletion (bool [] completion) {
		// The array is kept by reference, not copied, and must be at least tiers.Length long for
		// CalcTier.
		completedTiers = completion;
		CalcTier ();
	}
		

	public void Reset () {
		claimedTiers = new bool [tiers.Length];
		sharedTiers = new bool [tiers.Length];
		SetCompletion (new bool [tiers.Length]);
	}

	public bool IsUnlocked (int tier) {
		return completedTiers [tier];
	}

	public bool IsFinished () {
		return IsUnlocked (tiers.Length - 1);
	}

	public bool IsShared (int tier) {
		return sharedTiers [tier];
	}

	public bool IsClaimed (int tier) {
		return claimedTiers [tier];
	}

	public void ClaimReward (int tier) {
		PlayerInfo.Award (reward [tier]);
		claimedTiers [tier] = true;

    // Persists the achievements and the player data, then writes PlayerPrefs.
    Achievements.Save ();
    PlayerInfo.Save ();
    PlayerPrefs.Save ();
	}

	public void Share (int tier) {
		FacebookController.ShareAchievement (achievType, tier);

    Achievements.Save ();
    PlayerInfo.Save ();
    PlayerPrefs.Save ();
	}

	override public string ToString() {
		return string.Format ("[Achievement:\n\ttiers={0}\n\ttier={1}\n\tcompletedTiers={2}\n\tsharedTiers={3}\n\tclaimedTiers={4}\n\tname={5}\n\tdescription={6}\n\tachievType={7}\n\treward={8}\n]", 
			tiers.ToPrintableString(), tier, completedTiers.ToPrintableString(), sharedTiers.ToPrintableString(), claimedTiers.ToPrintableString(), name, description, achievType, reward.ToPrintableString());
  }
}
