/*
 * Serializable settings for one spawn wave, read by ZombieSpawner: the spawn delay range, how many
 * zombies to spawn, which zombie set and tier to use, and an optional pause after the wave. A NaN
 * delayAfterWave means no pause; ZombieSpawner tests it with float.IsNaN before adding it.
 */
using System;
using UnityEngine;

[System.Serializable]
public sealed class WaveParams
{
    public WaveParams (float spawnDelayMin, float spawnDelayMax, int totalAmount, int zombieSetId, int zombieTier, float delayAfter = float.NaN)
    {
        this.spawnDelayMin = spawnDelayMin;
        this.spawnDelayMax = spawnDelayMax;
        this.totalAmount = totalAmount;
        this.zombieSetID = zombieSetId;
        this.zombieTier = zombieTier;
        this.delayAfterWave = delayAfter;
    }

    /// <summary>
    /// Looks the set up by zombieSetID on each access rather than storing it.
    /// </summary>
    public ZombieSet zombies
    {
        get
        {
            return ZombieSet.GetZombieSetById(zombieSetID);
        }
    }

    [Tooltip("Minimum/Maximum amount of time before spawning the zombies")]
    public float spawnDelayMin;

    [Tooltip("Minimum/Maximum amount of time before spawning the zombies")]
    public float spawnDelayMax;

    [Tooltip("how many zombies to spawn before ending this wave")]
    public int totalAmount;

    [Tooltip("Which zombie set to get zombies from")]
    public int zombieSetID;

    [Tooltip("Tier of the current wave. Affects zombie's speed, HP and reward.")]
    public int zombieTier;

    [Tooltip("For survival and try mode, how long to wait before starting next wave")]
    public float delayAfterWave = float.NaN;
    

    public override string ToString()
    {
        // If reading zombies.setID throws, the catch returns the exception message and stack trace
        // instead of letting the exception propagate.
        try
        {
            return string.Format("[WaveParams: spawnDelayMin={0}, spawnDelayMax={1}, totalAmount={2}, zombie set id={3}, zombieTier={4}]", spawnDelayMin, spawnDelayMax, totalAmount, zombies.setID, zombieTier);
        }
        catch(Exception e)
        {
            return " NULL! " + e.Message + "\n" + e.StackTrace;
        }
    }
}
