/*
 * Drops a wave of pooled zombies at a crossroads. On enable it rolls whether this crossroads will
 * spawn, forcing no spawn until the tutorial is finished, and shows the drop ship to match. The
 * first time the player comes within triggerRadius, a spawning crossroads fires the ship's DROP
 * trigger and starts a 1.15 s countdown, after which SpawnAll places waveParams.totalAmount
 * zombies around center and registers them with zombieSpawner. Disabling clears the trigger so the
 * next enable can fire again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossroadsEnemysSpawner : MonoBehaviour {

    public Vector3 center;
    public WaveParams waveParams;
    
    private List<GameObject> unpositionedEnemiesList;
    private List<GameObject> positionedEnemiesList;
    private bool triggered = false;

    public Transform playerTransform;
    public ZombieSpawner zombieSpawner;
    public GameObject dropShip;
    public Animator dropShipAnimator;
    public float radius = 5;
    public float triggerRadius = 70f;
    private string DROP_TRIGGER = "DROP";
    private float delayedSpawnCountdown = -1;
    public float spawnChance = 0.7f;
    private bool willSpawn = false;

    void Start()
    {
    }

    void OnEnable()
    {
        // Random.value lies in [0,1], so with spawnChance 0.7 about 70% of enables produce a drop.
        willSpawn = Random.value < spawnChance;
        if (!GSTutorialController.IsTutorialFinished())
        {
            willSpawn = false;
        }
        dropShip.SetActive(willSpawn);
    }

    void OnDisable()
    {
        triggered = false;
        dropShip.SetActive(false);
    }

    IEnumerator DelayedInit()
    {
        yield return new WaitForSeconds(1);
        SpawnAll();
    }

    void Update()
    {
        // center is refreshed every frame, so the ship and later spawns follow the object if it
        // has moved.
        center = gameObject.transform.position;
        dropShip.transform.position = center;
        if (!triggered)
        {
            // triggered stays true until OnDisable, so each enable fires at most once.
            if (Vector3.Distance(center, playerTransform.position) <= triggerRadius)
            {
                triggered = true;
                if (willSpawn) {
                    dropShipAnimator.SetTrigger(DROP_TRIGGER);
                    // Enemies appear 1.15 s after the DROP trigger.
                    delayedSpawnCountdown = 1.15f;
                }
            }
        }
        // -1 means idle; only a positive countdown ticks, and SpawnAll runs once, on the frame it
        // reaches zero or below.
        if (delayedSpawnCountdown > 0)
        {
            delayedSpawnCountdown -= Time.deltaTime;
            if (delayedSpawnCountdown <= 0)
            {
                SpawnAll();
            }
        }
    }

    void SpawnAll()
    {
        int tier = zombieSpawner.GetCurrentTier();
        // The wave's tier is overwritten with the spawner's current tier before any enemy is
        // initialized.
        waveParams.zombieTier = tier;

        // Both lists are recreated for each wave, so placement checks only consider this wave's
        // enemies.
        unpositionedEnemiesList = new List<GameObject>();
        positionedEnemiesList = new List<GameObject>();

        for (int i = 0; i < waveParams.totalAmount; i++)
        {
            SpawnEnemy();
        }
    }

    void SpawnEnemy()
    {
        //Spawn at center
        GameObject enemy = waveParams.zombies.GetZombie();
        enemy.transform.rotation = Quaternion.identity;
        enemy.transform.parent = zombieSpawner.spawnableAnchor;
        Vector3 position =  center;

        //Initial spawn radius
        position +=
            new Vector3(Random.Range(-radius / 2, radius / 2), 0, Random.Range(-radius / 2, radius / 2));
        enemy.transform.position = position;

        ZombieAI enemyAI = enemy.GetComponent<ZombieAI>();
        // Each enemy is initialized with the wave tier and the player as target, then handed to
        // zombieSpawner for tracking.
        enemyAI.Init(waveParams.zombieTier, playerTransform);
        zombieSpawner.AddEnemy(enemyAI);

        // Enemies wait in the unpositioned list until Reposition moves them to the positioned
        // list.
        unpositionedEnemiesList.Add(enemy);
    }

    // Get new position near previous spawn point
    void Reposition(GameObject enemy)
    {
        Vector3 pos = enemy.transform.position;
        float enemyRadius = enemy.GetComponentInParent<GSMutantMovement>().collisionRadius;

        //Try to move closer to center
        int count = 0;
        bool stillBlocked = true;
        // Halves the distance to center up to ten times, e.g. 4 → 2 → 1 → 0.5, stopping early once
        // the midpoint is blocked but the current spot is free.
        while (count++ < 10 && stillBlocked) {
            Vector3 moreCentered = new Vector3((pos.x+center.x)/2, 0, (pos.z+center.z)/2);

            if (!IsProperPosition(moreCentered, enemyRadius) && IsProperPosition(pos, enemyRadius))
            { //Closer to center is bad, initial is good; stay where you are
                stillBlocked = false;
            } else
            { //Keep trying
                pos = moreCentered;
            }
        }

        // If no free spot was found, a random point in the initial square is used without a
        // further check.
        if (!IsProperPosition(pos, enemyRadius))
        {
            pos = new Vector3(center.x + Random.Range(-radius / 2, radius / 2), 0, center.z+ Random.Range(-radius / 2, radius / 2));
        }
            
        enemy.transform.position = pos;
        positionedEnemiesList.Add(enemy);
        unpositionedEnemiesList.Remove(enemy);
    }

    private bool IsProperPosition(Vector3 position, float collisionRadius)
    {
        // A spot must lie within radius of center and must not overlap any placed enemy, where
        // overlap means distance ≤ the sum of both collision radii (e.g. 0.5 + 0.7 = 1.2).
        if (Vector3.Distance(center, position) > radius) //Distance from center
            return false;
        foreach (GameObject enemy in positionedEnemiesList) //distance from other enemies
        {
            Vector3 enemyPosition = enemy.transform.position;
            float otherRadius = enemy.GetComponentInParent<GSMutantMovement>().collisionRadius;
            if (Vector3.Distance(enemyPosition, position) <= collisionRadius + otherRadius)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Draws the spawn radius in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(center, radius);
    }
}
