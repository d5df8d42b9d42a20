/*
 * Pickup on the road. GetSpawnChance tells the spawner how likely this kind is at the current run
 * time. On trigger it shows its particles, raises onPowerupPicked, activates its type through the
 * powerup manager and returns itself to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Powerup : MonoBehaviour
{

    public PowerupType powerupType;

    public PowerupSpawnChance[] spawnChance;

    PoolItem thisAsPoolItem;

    public GameObject particleObject;
    ParticleSystem particleEffect;

    /// <summary>
    /// Subscribers get the picked type, for example to play its sound.
    /// </summary>
    public delegate void OnPowerupPicked(PowerupType soundType);
    public static event OnPowerupPicked onPowerupPicked;

    void Awake()
    {
        thisAsPoolItem = GetComponent<PoolItem>();

        if (particleObject != null)
        {
            particleEffect = particleObject.GetComponentInChildren<ParticleSystem>();
        }
    }

    public float GetSpawnChance()
    {
        float runtime = GameController.instance.GetRunTimer().time;
        // Scans from the last entry, so the table must be sorted by ascending time. Example:
        // thresholds 0 and 60 with chances 0.1 and 0.3 give 0.3 at 75 s and 0 at exactly 0 s,
        // because the test is strict.
        for (int i = spawnChance.Length - 1; i >= 0; i--)
        {
            if (runtime > spawnChance[i].runTimeInSeconds)
            {
                return spawnChance[i].spawnChance;
            }
        }

        return 0;
    }

    void OnTriggerEnter()
    {
        PlayEffect();

        PlaySoundEvent(powerupType);

        GameController.instance.powerupManager.Activate(powerupType);

        thisAsPoolItem.Remove();
    }

    void PlayEffect()
    {
        particleObject.SetActive(true);
        // After two seconds, StopEffect stops the particles and hides them again.
        Invoke("StopEffect", 2f);
    }

    void StopEffect()
    {
        particleEffect.Stop();
        particleObject.SetActive(false);
    }

    void PlaySoundEvent(PowerupType soundType)
    {
        if (Powerup.onPowerupPicked != null)
        {
            Powerup.onPowerupPicked(soundType);
        }

    }
}

/// <summary>
/// One step of the spawn-chance table: from this run time on, this chance applies.
/// </summary>
[System.Serializable]
public class PowerupSpawnChance
{
    public float runTimeInSeconds;
    public float spawnChance;
}
