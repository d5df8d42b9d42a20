/*
 * Runs the mutant side of a boss arena. Init activates the boss picked by index, places it and
 * faces it toward the player, fills every mutant pool and collects the spawn points. Update then
 * produces waves: while the game is not paused or cancelled and timeSpawn seconds have passed
 * since the last wave ended, Spawn places at most one mutant per delaySpawn seconds from the first
 * pool at a random spawn point. After countWave spawns, Spawn records the wave's end time. Return
 * gives mutants back to that same first pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MutantSpawner : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> bossList;

    [SerializeField]
    private List<ZombiContener> mutants;

    [SerializeField]
    private ZombieSpawner zombiSpawner;

    [SerializeField]
    private Transform mutantAnchor;

    private List<Transform> spawnPoints = new List<Transform>();
    private ZombiContener zombiContener;
    private GameObject boss;
    private Transform player;

    private float lastWaveSpawn;
    private int poolIndex;
    private int tier = 1;
    private float timeSpawn = 1;
    private float delaySpawn = 1;
    private int countWave = 10;
    private float lastTimeSpawn;
    private int spawnedInWave = 0;
    private bool cancel;

    public void Init(Transform player, Transform bossSpawn, int numberBoss , List<GameObject> spawnPoints , float timeSpawn, int countWave , int tier)
    {
        zombiSpawner.Setup();
        this.player = player;
        this.timeSpawn = timeSpawn;
        this.countWave = countWave;
        this.tier = tier;
        // numberBoss indexes bossList directly and is also kept as poolIndex.
        boss = bossList[numberBoss];
        boss.SetActive(true);
        poolIndex = numberBoss;

        boss.transform.position = bossSpawn.position;
        boss.transform.parent = bossSpawn;

        BossMutantAi bossAi = boss.GetComponent<BossMutantAi>();
        bossAi.Init(tier, player);

        // Yaw from Atan2(x, z) turns the boss toward the player, e.g. a player along +x gives 90°.
        Vector3 dir = (player.position - bossSpawn.position).normalized;
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        boss.transform.SetEulerY(angle);

        spawnPoints.ForEach( point => { 
            this.spawnPoints.Add(point.transform);
        });
        mutants.ForEach(mutant => {
            mutant.FillPool();
        });
        this.timeSpawn = timeSpawn; 
        this.countWave = countWave;
        // Spawn draws from mutants[0] and Return puts back into it, so both share one pool.
        zombiContener = this.mutants[0];
    }

    void Update()
    {
        if (GameController.instance.gamePaused || cancel)
            return;
        
        // lastWaveSpawn starts at 0, so the first wave begins once Time.time exceeds timeSpawn;
        // e.g. with timeSpawn 2 and countWave 5, about five mutants arrive a little over a second
        // apart, followed by a 2 s pause.
        if (Time.time - lastWaveSpawn > timeSpawn)
        {
            Spawn();
        }
    }

    public void Spawn()
    {
        System.Random rnd = new System.Random();
        if (Time.time - lastTimeSpawn > delaySpawn)
        {
            Transform point = spawnPoints[rnd.Next(spawnPoints.Count)];
            MutantAi mutantAi = mutants[0].GetZombi() as MutantAi;
            mutantAi.Init(tier, player);
            mutantAi.transform.position = point.position;
            mutantAi.transform.parent = mutantAnchor;
            // Each spawned mutant is added to the zombie spawner's ZombieBodyAnchor list.
            zombiSpawner.ZombieBodyAnchor.Add(mutantAi);
            spawnedInWave++;
            lastTimeSpawn = Time.time;
        }
        // Resets the per-wave counter and starts the timeSpawn wait before the next wave.
        if(spawnedInWave >= countWave)
        {
            spawnedInWave = 0;
            lastWaveSpawn = Time.time;
        }
    }


    public void Cancel()
    {
        // Nothing clears this flag, so once set, Update spawns nothing for the rest of this
        // object's life.
        cancel = true;
    }

    IEnumerator SpawnCoroutine()
    {
        System.Random rnd = new System.Random();
        int i = 0;
        while (i < countWave)
        {
            if (Time.time - lastTimeSpawn > delaySpawn)
            {
                Transform point = spawnPoints[rnd.Next(spawnPoints.Count)];
                MutantAi mutantAi = mutants[0].GetZombi() as MutantAi;
                mutantAi.Init(tier, player);
                mutantAi.transform.position = point.position;
                mutantAi.transform.parent = mutantAnchor;
                zombiSpawner.ZombieBodyAnchor.Add(mutantAi);
                i++;
                lastTimeSpawn = Time.time;
            }
        }
        yield return new WaitForSeconds(timeSpawn);
    }

    public void Return(MutantAi mutantAi)
    {
        zombiContener.ReturnZombi(mutantAi);
    }
}
