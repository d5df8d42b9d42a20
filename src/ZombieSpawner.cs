/*
 * Spawns pooled zombies ahead of the player in waves as the town scrolls, and keeps static lists
 * used for cleanup and for aiming. Update turns the change in town.totalDistance into
 * spawnDistance. SpawnUpdate spawns one zombie whenever spawnDistance passes allowSpawnDistance,
 * raises that threshold by the wave's average delay, and moves to the next wave once totalAmount
 * zombies are out. RunStarted resets and arms this loop through SpawnStart, but zombies appear
 * only after canSpawn is set true. The static lists outlive any one spawner, so Init, Restart,
 * Stop and ClearAll dispose of leftovers. _GetFireDirection picks the nearest valid target from
 * zombieBodyAnchors.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = System.Random;

public sealed class ZombieSpawner : MonoBehaviour
{
    /// <summary>
    /// Depth of the spawn point: Awake copies it into position.z, and Update changes only
    /// position.x afterwards.
    /// </summary>
    [SerializeField]
    private float Z_POSITION = 50f;
    [SerializeField]
    [Range(0f, 40f)]
    private int dispersion = 20;
    /// <summary>
    /// Spawn threshold compared with spawnDistance; each spawn and each wave pause raises it, and
    /// Restart sets it back to 0.01.
    /// </summary>
    private float allowSpawnDistance = 0.01f;
    /// <summary>
    /// Converts wave delays into distance units: with spawnDelayMin 2 and spawnDelayMax 4, each
    /// spawn raises the threshold by 2.5 × 3 = 7.5.
    /// </summary>
    public float magicalTimeToDistanceMultiplier = 2.5f;
    /// <summary>
    /// Lets SpawnUpdate call CheckTutorialState once, on the first frame after any distance is
    /// covered.
    /// </summary>
    private bool tutorialCheck = true;

    [SerializeField]
    private Transform zombiSpawnerMiddle = null;
    [SerializeField]
    private Transform zombiSpawnerTransfom = null;
    [SerializeField]
    private Transform innerTownTransform = null;
    [SerializeField]
    private Town town = null;

    [SerializeField]
    private List<DWEnemy> enemy;

    private bool bossScene;

    ///////////////
    public static ZombieSpawner instance;
    public static bool survivalMode;
    public Transform player;
    public GameController controller;
    private float lastDir;
    public WaveParams[] _waves;
    private int currentWave;
    private int currentWaveZombieCount;
    public float strafe;

    // call ClearAll() to recreate the list
    private static List<GameObject> lastZombies = new List<GameObject>();
    /// <summary>
    /// Zombies spawned on the current street; ChangeStreet moves them to lastZombies. Being static,
    /// they outlive a scene change until one of the clearing methods runs.
    /// </summary>
    private static List<GameObject> currentZombies = new List<GameObject>();
    /// <summary>
    /// Targeting list read by _GetFireDirection; it also takes enemies added through AddZombi and
    /// AddEnemy.
    /// </summary>
    private static List<DWEnemy> zombieBodyAnchors = new List<DWEnemy>();
    public Transform spawnableAnchor;

    //Zombie pools
    public Pool[] zombiePoolsToInit;

    public int[] startWaves;
    public Vector3 position;

    /// <summary>
    /// totalDistance always grows with the town, while spawnDistance grows only while canSpawn is
    /// true. rememberedDistance holds last frame's town.totalDistance, so each frame adds only the
    /// difference.
    /// </summary>
    private float totalDistance;
    private float spawnDistance;
    private float rememberedDistance;
    private float totalTimer;

    private bool spawnUpdateEnabled;
    private int streetNum;
    private static bool _canSpawn;
    private const bool spawnsEnabled = true;
    private bool gamePaused;
    public GSWeapon playerWeapon;

    public Vector3 playerPos { get { return player.position; } }

    public WaveParams[] waves
    {
        // Survival and try modes use the inspector's _waves; otherwise the selected chapter's
        // waves are used.
        get { return (survivalMode || TryModeInfo.tryModeActive)? _waves : DWChapters.selectedChapter.zombieWaves;}
    }

    private DWEnemy targetedZombie;

    public static void ZombieGotBehind(ZombieAI zombie)
    {
        // Drops the zombie from targeting only; it stays in currentZombies, so Stop and ClearAll
        // still reach it.
        zombieBodyAnchors.Remove(zombie);
    }

    public void SetCanSpawn(bool can)
    {
    }

    private void Awake()
    {
        position = new Vector3(0f, 0f, Z_POSITION);

        Scene currentScene = SceneManager.GetActiveScene();
        // In the boss arena scene, Update skips distance tracking and Init skips pool setup.
        bossScene = currentScene.buildIndex == (int)VUScenes.Scene.dw_arena_level_boss;
    }

    private void Update()
    {
        if (bossScene)
            return;

        totalDistance += town.totalDistance - rememberedDistance;

        if (canSpawn)
        {
            spawnDistance += town.totalDistance - rememberedDistance;
        }

        // Try mode adds five times the delta on top of the line above, so spawnDistance grows six
        // times as fast: a 1-unit move adds 6.
        if (canSpawn && TryModeInfo.tryModeActive)
        {
            spawnDistance += (town.totalDistance - rememberedDistance) * 5;
        }

        rememberedDistance = town.totalDistance;

        if (spawnUpdateEnabled)
        {
            SpawnUpdate();
        }

        int pressLeft = PlayerControl.instance.Dir.x >= 0 ? -1 : 1;
        if (PlayerControl.instance.Dir.x == 0)
        {
            if (PlayerControl.instance.Dir.x < 0)
                pressLeft = 1;
            else
                pressLeft = -1;
        }
        else
        {
            lastDir = PlayerControl.instance.Dir.x;
        }

        // The spawn point follows the town's strafe sideways while keeping its depth; strafe
        // stores the current strafe position with its sign flipped.
        position.x = town.GetStrafes();
        zombiSpawnerTransfom.position = position;
        strafe = -town.CurrentStrafePosition;
    }

    public void Restart()
    {
        // Survival starts at the wave listed for the player's level, clamped to the last entry:
        // level 7 with five startWaves entries uses startWaves[4]. Unlike RunStarted, this does
        // not clamp to waves.Length.
        currentWave = GameController.instance.survivalMode ? startWaves[Mathf.Min(PlayerInfo.Level, startWaves.Length - 1)] : 0;
        currentWaveZombieCount = 0;
        DWLoot.OnReset();

        foreach (GameObject zombie in lastZombies)
        {
            Destroy(zombie);
        }
        foreach (GameObject zombie in currentZombies)
        {
            Destroy(zombie);
        }

        lastZombies.Clear();
        currentZombies.Clear();
        zombieBodyAnchors.Clear();

        streetNum = 0;
        _canSpawn = false;
        gamePaused = false;
        allowSpawnDistance = 0.01f;
        totalDistance = 0f;
        spawnDistance = 0f;
        rememberedDistance = 0f;
        spawnUpdateEnabled = false;
    }

    // Get or set is spawning enabled. Always false if Spawns Enabled is false.
    public static bool canSpawn
    {
        get { return _canSpawn && spawnsEnabled; }
        set { _canSpawn = value; }
    }

    public void Init(Transform spawnableAnchor)
    {
        // Registers the static instance even in boss scenes, where the rest of Init is skipped.
        instance = this;

        if (bossScene)
            return;

        for (int i = 0; i < zombiePoolsToInit.Length; i++)
        {
            zombiePoolsToInit[i].Init();
        }

        // The lists are static and can still hold zombies from an earlier scene or run, so those
        // are destroyed before the lists are cleared.
        for (int i = 0; i < currentZombies.Count; i++)
        {
            Destroy(currentZombies[i]);
        }

        for (int i = 0; i < lastZombies.Count; i++)
        {
            Destroy(lastZombies[i].gameObject);
        }

        currentZombies.Clear();
        lastZombies.Clear();
        zombieBodyAnchors.Clear();

        this.spawnableAnchor = spawnableAnchor;

        DebugConsole.AppendUI(() => GUILayout.Label("Current wave: " + currentWave));
    }

    public void Setup()
    {
        instance = this;
        zombieBodyAnchors.Clear();
    }

    public void RunStarted()
    {
        // Stop halts coroutines and stops or clears zombies before a new starting wave is chosen.
        Stop();

        currentWave = GameController.instance.survivalMode ? startWaves[Mathf.Min(PlayerInfo.Level, startWaves.Length - 1)] : 0;

        // Clamps a startWaves value past the end to the last wave.
        if (currentWave >= waves.Length)
        {
            currentWave = waves.Length - 1;
        }

        GetTotalSpawnTime();
        SpawnStart();
    }

    public void Stop()
    {
        StopAllCoroutines();

        canSpawn = false;
        currentWave = 0;

        // Current zombies only get ZombieAI.Stop, while ClearLast destroys those from the previous
        // street.
        foreach (GameObject zombie in currentZombies)
        {
            if (zombie != null)
                zombie.GetComponent<ZombieAI>().Stop();
        }
        DWLoot.OnReset();
        ClearLast();
    }

    public void Pause()
    {
        gamePaused = true;
    }

    public void Resume()
    {
        gamePaused = false;
    }

    public void ResumeSpecial()
    {
        gamePaused = false;
    }

    private IEnumerator SpawnC()
    {
        // Runs until the waves run out, or indefinitely in survival mode.
        while (currentWave < waves.Length || GameController.instance.survivalMode)
        {
            while (gamePaused)
            {
                yield return null;
            }

            // Waits while the town speed is at or below 0.1, so nothing spawns while the player is
            // standing still.
            while (town.GetRobotSpeed() <= 0.1f)
            {
                yield return null;
            }

            if (canSpawn && currentWaveZombieCount < waves[currentWave].totalAmount)
            {
                if (town.GetRobotSpeed() > 0.1f)
                {
                    SpawnZombie();
                }
                // The expression reduces to the average of the two delays times the step speed:
                // min 2, max 4 and step speed 1.5 give (1 + 2) × 3 / 2 = 4.5 seconds.
                totalTimer += 3f * (waves[currentWave].spawnDelayMin / (1f / town.GetStepSpeed() * 3f)
                    + waves[currentWave].spawnDelayMax / (1f / town.GetStepSpeed() * 3f)) / 2f;
                yield return new WaitForSeconds(3f * (waves[currentWave].spawnDelayMin / (1f / town.GetStepSpeed() * 3f)
                    + waves[currentWave].spawnDelayMax / (1f / town.GetStepSpeed() * 3f)) / 2f);
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    private void SpawnStart()
    {
        // Leaves canSpawn false and only enables SpawnUpdate, so nothing spawns until canSpawn is
        // set true.
        canSpawn = false;

        foreach (GameObject zombie in currentZombies)
        {
            if (zombie != null)
                zombie.GetComponent<ZombieAI>().Stop();
        }
        DWLoot.OnReset();
        ClearLast();

        currentWave = GameController.instance.survivalMode ? startWaves[Mathf.Min(PlayerInfo.Level, startWaves.Length - 1)] : 0;

        if (currentWave >= waves.Length)
        {
            currentWave = waves.Length - 1;
        }

        currentWaveZombieCount = 0;
        spawnUpdateEnabled = true;
    }

    private void SpawnUpdate()
    {
        // The tutorial check uses up the whole first frame with distance above 0.01, so spawning
        // starts on a later frame.
        if (tutorialCheck && totalDistance > 0.01f)
        {
            GameController.instance.CheckTutorialState();
            tutorialCheck = false;
            return;
        }

        if (gamePaused)
            return;
        if (!canSpawn)
            return;
        if (spawnDistance < allowSpawnDistance)
            return;

        // Tutorial prompts fire once distance passes 100 and 200, and only while that step is the
        // current one.
        if (totalDistance >= 100f && GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickSpecialPowerStun)
            GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickSpecialPowerStun);
        if (totalDistance >= 200f && GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickSpecialPowerFly)
            GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickSpecialPowerFly);
        
        // In survival mode, running past the end steps back six waves so the last six repeat: with
        // 10 waves, index 10 becomes 4. Otherwise spawning stops for the run.
        if (currentWave >= waves.Length)
        {
            if (GameController.instance.survivalMode) {
                currentWave -= 6;
            }
            else {
                DebugConsole.AppendUI(() => GUILayout.Label("LAST_WAVE_FINISHED"));
                spawnUpdateEnabled = false;
            }
        }
        else if (currentWaveZombieCount >= waves[currentWave].totalAmount)
        {
            // A finished wave adds its pause as extra distance before the next spawn; a NaN delay
            // adds none.
            if (!float.IsNaN(waves[currentWave].delayAfterWave))
                allowSpawnDistance += magicalTimeToDistanceMultiplier * waves[currentWave].delayAfterWave;
            currentWave++;
            currentWaveZombieCount = 0;
        }
        else
        {
            SpawnMutant();
            currentWaveZombieCount++;
            // Pushes the threshold out by the multiplier times the average delay of the current
            // wave.
            allowSpawnDistance += magicalTimeToDistanceMultiplier * ((waves[currentWave].spawnDelayMin + waves[currentWave].spawnDelayMax) / 2f);
        }
    }

    private void SpawnMutant()
    {
        // Points the serialized enemy field at the live targeting list on each call.
        enemy = zombieBodyAnchors;

        GameObject zombie = waves[currentWave].zombies.GetZombie();
        zombie.transform.rotation = Quaternion.identity;
        zombie.transform.parent = spawnableAnchor;

        Vector3 startPos = zombiSpawnerTransfom.position;
        Random rnd = new Random();
        // Next returns values from -dispersion up to dispersion - 1, and integer division by 5
        // truncates toward zero: with dispersion 20 the offset is a whole number from -4 to 3.
        startPos.x = town.GetStrafes() + (rnd.Next(-dispersion, dispersion) / 5);
        
        zombie.transform.position = startPos;

        ZombieAI zombieAI = zombie.GetComponent<ZombieAI>();
        // A zombie whose Init throws is logged and handed back to its pool; it still counts as
        // spawned, so the wave goes on.
        try
        {
            zombieAI.Init(waves[currentWave].zombieTier, player);
            currentZombies.Add(zombieAI.gameObject);
            zombieBodyAnchors.Add(zombieAI);
            if (currentWaveZombieCount >= waves[currentWave].totalAmount)
            {
                NextWave();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            zombie.GetComponent<PoolItem>().Remove();
        }
    }

    public void CountSpawned()
    {
        int spawned, total;
        spawned = 0;
        total = 0;
        for (int wave = 0; wave < waves.Length; ++wave)
        {
            for (int mutant = 0; mutant < waves[wave].totalAmount; ++mutant)
            {
                ++total;
                if (wave < currentWave || (wave == currentWave && mutant < currentWaveZombieCount))
                    ++spawned;
            }
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Returns the live static list itself, so changes callers make affect targeting; it also
    /// points enemy at that list.
    /// </summary>
    public List<DWEnemy> ZombieBodyAnchor
    {
        get
        {
            enemy = zombieBodyAnchors;
            return zombieBodyAnchors;
        }
    }

    public static Vector3 GetFireDirection(Vector3 weaponForward, bool retarget = true)
    {
        return instance._GetFireDirection(weaponForward, retarget);
    }

    public Vector3 _GetFireDirection(Vector3 weaponForward, bool retarget)
    {
       List<DWEnemy> zombies = new List<DWEnemy>();

        // Candidates must be closer than MAX_DISTANCE in 3D and not behind. They must also be
        // within 85 degrees of the weapon's forward, unless they are within 1 unit.
        float dist = GSWeapon.MAX_DISTANCE;
        float currentDist;
        int targetIndex = -1;
        for (int i = 0; i < zombieBodyAnchors.Count; ++i)
        {
            if (zombieBodyAnchors[i] == null) continue;
            if (zombieBodyAnchors[i].IsBehind()) continue;
            Vector3 dist3d = zombieBodyAnchors[i].transform.position - playerPos;
            dist3d.y = 0;
            if (Vector3.Distance(playerPos, zombieBodyAnchors[i].transform.position) >= dist)
                continue;
            if (Vector3.Angle(weaponForward, zombieBodyAnchors[i].transform.position - playerPos) > 85f && Vector3.Distance(playerPos, zombieBodyAnchors[i].transform.position) > 1f)
                continue;
            zombies.Add(zombieBodyAnchors[i]);
        }
        // Picks the nearest candidate by horizontal distance. Without retarget, zombies already
        // chosen since the last ClearTargetedZombieList are skipped and the new pick is added, so
        // repeated calls spread over different zombies.
        for (int i = 0; i < zombies.Count; ++i)
        {
            Vector3 dir = playerPos - zombies[i].transform.position;
            dir.y = 0;
            if (retarget)
            {
                if ((currentDist = dir.magnitude) < dist)
                {
                    dist = currentDist;
                    targetIndex = i;
                }
            }
            else
            {
                if ((currentDist = dir.magnitude) < dist && !targetedZombieList.Contains(zombies[i]))
                {
                    dist = currentDist;
                    targetIndex = i;
                }
            }
        }

        // Aims at the body anchor rather than the transform origin. With no target or no anchor,
        // the direction is world forward (0, 0, 1) and targetedZombie becomes null.
        if (targetIndex != -1 && zombies[targetIndex].GetBodyAnchor() != null)
        {
            Vector3 result = zombies[targetIndex].GetBodyAnchor().position - playerPos;
            targetedZombie = zombies[targetIndex];
            if (!retarget)
            {
                targetedZombieList.Add(targetedZombie);
            }
            zombies.Clear();
            return result.normalized;
        }
        zombies.Clear();
        targetedZombie = null;
        return new Vector3(0, 0, 1);
    }
    private List<DWEnemy> targetedZombieList = new List<DWEnemy>();

    public DWEnemy GetTargetedZombie(Vector3 weaponForward, bool retarget = true)
    {
        // With retarget, a cached target is returned without a new search as long as it is not
        // null.
        if (!retarget || targetedZombie == null)
        {
            GetFireDirection(weaponForward, retarget);
        }
        return targetedZombie;
    }

    public void ClearTargetedZombieList()
    {
        targetedZombieList.Clear();
    }

    public void ChangeStreet()
    {
        // The current street's zombies become the last ones, which ClearLast later destroys, and a
        // fresh list collects the next street's zombies.
        lastZombies = currentZombies;
        currentZombies = new List<GameObject>();
        streetNum++;
    }

    public void NextWave()
    {
        if (!survivalMode)
            SetCanSpawn(false);

        if (AudioControl.instance != null)
            AudioControl.instance.WaveEnd();
        StartCoroutine(NextWaveC());
    }

    private IEnumerator NextWaveC()
    {
        // With no pause the wave advances after one frame; otherwise it advances after three times
        // delayAfterWave seconds, which is also added to totalTimer.
        if (float.IsNaN(waves[currentWave].delayAfterWave))
        {
            yield return null;
        }
        else
        {
            totalTimer += waves[currentWave].delayAfterWave * 3f;
            yield return new WaitForSeconds(waves[currentWave].delayAfterWave * 3f);
        }
        currentWaveZombieCount = 0;
        currentWave++;

        // Survival wraps only when the index exactly reaches waves.Length, stepping back six
        // waves.
        if (GameController.instance.survivalMode && currentWave == waves.Length)
        {
            currentWave -= 6;
        }

        if (currentWave >= waves.Length)
        {
            DebugConsole.AppendUI(() => GUILayout.Label("LAST_WAVE_FINISHED"));
        }
    }

    public void SpawnZombie()
    {
        enemy = zombieBodyAnchors;
        if (!(currentWave < waves.Length || GameController.instance.survivalMode))
            return;
        // The count rises before the spawn, so a zombie whose Init throws still counts toward
        // totalAmount.
        currentWaveZombieCount++;
        
        GameObject zombie = waves[currentWave].zombies.GetZombie();
        zombie.transform.rotation = Quaternion.identity;
        zombie.transform.parent = spawnableAnchor;
        Vector3 startPos = zombiSpawnerTransfom.position;
        Random rnd = new Random();
        startPos.x = town.GetStrafes() + (rnd.Next(-dispersion, dispersion) / 5);

        zombie.transform.position = startPos;
        ZombieAI zombieAI = zombie.GetComponent<ZombieAI>();
        try
        {
            zombieAI.Init(waves[currentWave].zombieTier, player);
            currentZombies.Add(zombieAI.gameObject);
            zombieBodyAnchors.Add(zombieAI);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            zombie.GetComponent<PoolItem>().Remove();
        }
        // Reaching totalAmount starts NextWave, which advances the wave index after the wave's
        // pause.
        if (currentWaveZombieCount >= waves[currentWave].totalAmount)
        {
            NextWave();
        }
    }

    public float GetTotalSpawnTime()
    {
        float time = 0f;
        for (int i = 0; i < waves.Length; i++)
        {
            // Each wave costs 0.15 × (min + max) seconds per zombie plus three times its pause:
            // min 2, max 4, 10 zombies and a pause of 5 give 9 + 15 = 24.
            time += 3f * (waves[i].spawnDelayMin / 10f + waves[i].spawnDelayMax / 10f) / 2f * waves[i].totalAmount;
            if (!float.IsNaN(waves[i].delayAfterWave))
                time += 3 * waves[i].delayAfterWave;
        }
        return time;
    }
    
    public static float GetTotalSpawnDistance(int chapterId = -1)
    {
        WaveParams[] waves = DWChapters.GetChapterById(chapterId).zombieWaves;
        float distance = 0f;
        for (int i = 0; i < waves.Length; i++)
        {
            // Counts the gaps between zombies, totalAmount - 1 per wave, at the average delay,
            // plus the pauses between waves but not after the last: 10 zombies with delays 2 and 4
            // give 9 × 3 = 27.
            distance += (waves[i].totalAmount - 1) * ((waves[i].spawnDelayMin + waves[i].spawnDelayMax) / 2f);
            if (i < waves.Length - 1 && !float.IsNaN(waves[i].delayAfterWave))
                distance += waves[i].delayAfterWave;
        }
        return distance;
    }

    public static void AllChaptersSpawnDistances()
    {
        for (int i = 1; i <= 50; i++)
        {
            GetTotalSpawnDistance(i);
        }
        for (int i = 10001; i <= 10005; i++)
        {
            GetTotalSpawnDistance(i);
        }
    }
    public void ClearLast()
    {
        // Destroys the previous street's zombies and empties the list; the same list object is
        // kept, not replaced.
        if (lastZombies != null)
        {
            for (int i = 0; i < lastZombies.Count; i++)
            {
                    Destroy(lastZombies[i].gameObject);
            }

            lastZombies.Clear();
        }

    }

    /// <summary>
    /// Adds only to the targeting list, unlike AddEnemy, which also tracks the object for stopping
    /// and destroying.
    /// </summary>
    public static void AddZombi(DWEnemy enemy)
    {
        zombieBodyAnchors.Add(enemy);
    }
    public void AddEnemy(DWEnemy enemy)
    {
        currentZombies.Add(enemy.gameObject);
        zombieBodyAnchors.Add(enemy);
    }

    public static List<DWEnemy> ZombiList
    {
        get
        {
            return zombieBodyAnchors;
        }
    }

    public Town Town { get { return town; } }

    public Transform transformZombi { get { return zombiSpawnerTransfom; } }

    //return current wave's tier
    public int GetCurrentTier()
    {
        // Past the last wave, the last wave's tier is used.
        return (currentWave < waves.Length) ? waves[currentWave].zombieTier : waves[waves.Length-1].zombieTier;
    }

    public static void KillAllZombies()
    {
        // The foreach casts each entry to ZombieAI, so the list is expected to hold only ZombieAI
        // here.
        foreach(ZombieAI zomb in zombieBodyAnchors)
        {
            zomb.Kill();
        }
    }

    /// <summary>
    /// Stops this component's coroutines, destroys the zombies in both lists and disables spawning;
    /// the targeting list is left as it is.
    /// </summary>
    public void ClearAll()
    {
        StopAllCoroutines();
        ClearLast();
        if (currentZombies != null)
        {
            for (int i = 0; i < currentZombies.Count; i++)
            {
                Destroy(currentZombies[i].gameObject);
            }

            currentZombies.Clear();
        }

        _canSpawn = false;
        streetNum = 0;
    }
}
