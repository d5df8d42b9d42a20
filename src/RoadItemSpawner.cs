/*
 * Places at most one powerup per street from a pool. It keeps the current street's items and the
 * previous street's items in separate lists. ChangeStreet moves the current list to last,
 * ClearLast returns those items to the pool, and ClearAll returns everything and resets the street
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadItemSpawner : MonoBehaviour
{

    public Pool powerupPool;
    public Powerup[] powerupPrefabs;

    public float powerupSpawnChance;

    int streetNum;

    List<PoolItem> currentItems = new List<PoolItem>();
    List<PoolItem> lastItems = new List<PoolItem>();

    const int MAX_POWERUPS_PER_ROAD = 1;
    int spawnedPowerups;

    public void Init(Transform spawnableAnchor)
    {
        powerupPool.Init();
        currentItems.Clear();
        lastItems.Clear();
    }

    public void RunStarted()
    {
        powerupPool.Init();
    }

    public void ChangeStreet()
    {
        // From here on, lastItems holds the old list object, and ClearLast later returns the
        // previous street's items.
        lastItems = currentItems;
        currentItems = new List<PoolItem>(); // nie czysc bo uzyjesz w tym samym momencie co clear ...
        spawnedPowerups = 0;

        streetNum++;
    }

    public void SpawnRandom(Transform spawnAnchor)
    {
        if (TryModeInfo.tryModeActive) return; //calkiem wylacz spawning w trybie trial

        // With an empty pool nothing can spawn.
        if (powerupPool.Size <= 0) return;

        float randomSelectPowerup = UnityEngine.Random.value;
        float gotSpawnChance = UnityEngine.Random.value;

        // The clothing multiplier scales the base chance, and during the tutorial the chance is
        // zero.
        float spawnPowerupChance = powerupSpawnChance * GameController.instance.clothing.stats.powerupSpawnChanceMultiplier;

        if (GSTutorialController.instance.IsTutorialInProgress()) spawnPowerupChance = 0;

        // Spawns only if a fresh roll is under the chance and no powerup has spawned yet since the
        // last ChangeStreet.
        if (UnityEngine.Random.value < spawnPowerupChance && spawnedPowerups < MAX_POWERUPS_PER_ROAD)
        {
            // Roulette choice: each prefab's chance is taken off the roll until the roll falls
            // below one. Example: chances 0.3 and 0.5 with a roll of 0.6 give index 1. If the
            // chances add up to less than the roll, nothing spawns. Pool index i must match prefab
            // i.
            for (int i = 0; i < powerupPool.Size; i++)
            {
                if (randomSelectPowerup < powerupPrefabs[i].GetSpawnChance())
                {
                    PoolItem item = powerupPool.GetItem<PoolItem>(i);
                    currentItems.Add(item);

                    // Random horizontal offset within one lane width, lifted to local height 1.
                    Vector3 rndPos = UnityEngine.Random.insideUnitSphere * GameParams.laneWidth;
                    rndPos.y = 1;

                    item.transform.parent = spawnAnchor;
                    item.transform.localPosition = rndPos;
                    item.transform.localRotation = Quaternion.identity;

                    spawnedPowerups++;
                    break;
                }

                randomSelectPowerup -= powerupPrefabs[i].GetSpawnChance();
            }
        }
    }

    void PowerupPicked(Powerup powerup)
    {
        PoolItem item = powerup.GetComponent<PoolItem>();
        item.Remove();

        currentItems.Remove(item);
    }

    public void ClearLast()
    {
        for (int i = 0; i < lastItems.Count; i++)
        {
            lastItems[i].Remove();
        }
        lastItems.Clear();
    }

    /// <summary>
    /// Moves current items into lastItems so that one loop returns every spawned item.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < currentItems.Count; i++)
        {
            lastItems.Add(currentItems[i]);
        }
        currentItems.Clear();

        for (int i = 0; i < lastItems.Count; i++)
        {
            lastItems[i].Remove();
        }
        lastItems.Clear();

        streetNum = 0;
    }
}
