/*
 * Holds one level-up reward's type, amount and energy, and formats them as localized text.
 */
using UnityEngine;

public class LevelReward
{
    public LevelReward(LevelRewardType rewardType, int rewardAmount, int energyAmount)
    {
        type = rewardType;
        amount = rewardAmount;
        this.energyAmount=  energyAmount;
    }

    public LevelRewardType type
    {
        get;
        set;
    }

    public int amount
    {
        get;
        set;
    }

    public int energyAmount
    {
        get;
        set;
    }

    public string ToPrintableString()
    {
        // Entry 0 of levelRewards is the energy label, and the next line indexes the same array by
        // the type's integer value, so the enum values must line up with those Lang entries.
        string energy = Lang.instance.levelRewards[0];

        string rewardName= Lang.instance.levelRewards[(int)type];
        // For example, 200 of a reward with 10 energy prints the amount and name on the first
        // line, then 10 and the energy label on the second.
        string text = amount + " " + rewardName;

        if (energyAmount > 0)
        {
            text += "\n" + energyAmount + " " + energy;
        }
        return text;
    }

}
