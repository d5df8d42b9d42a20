/*
 * Achievement variant whose GetName ignores the tier argument and returns the stored name.
 */
using UnityEngine;

public class SingleTierAchievement : Achievement
{
    public SingleTierAchievement(string name, string description, int[] tiers, Achievements.Type type, GSReward[] reward) : base (name, description, tiers, type, reward) 
    {
    }
    public override string GetName(int tier = 0)
    {
        return name;
    }
}
