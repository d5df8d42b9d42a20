/*
 * Static state of a timed weapon trial: whether it is on, which weapon and bullet are tested, and
 * the rewards collected. Deactivate resets all of it.
 */
using UnityEngine;

/// WEAPON: 30 sec
public static class TryModeInfo
{
    /// <summary>
    /// In seconds.
    /// </summary>
    public static float timeLimit = 30;

    public static bool tryModeActive;

    public static WeaponType weaponTested = WeaponType.None;
    public static BulletType bulletTested = BulletType.None;

    /// <summary>
    /// Award adds to this list, and Deactivate empties it.
    /// </summary>
    static System.Collections.Generic.List<GSReward> tryModeRewards = new System.Collections.Generic.List<GSReward>();

    public static void Deactivate()
    {
        tryModeActive = false;
        weaponTested = WeaponType.None;
        bulletTested = BulletType.None;
        tryModeRewards.Clear();
    }

    public static void Award(GSReward reward)
    {
        tryModeRewards.Add(reward);
    }
}
