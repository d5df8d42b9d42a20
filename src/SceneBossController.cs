/*
 * Sets up a boss scene in Awake. It picks one configured Location at random, activates it, places
 * the player at its spawn facing the boss spawn, aligns the camera rig and starts it following. It
 * then initializes the MutantSpawner from the selected chapter's boss settings, or from fixed
 * defaults, restores cached progress and hides the loader.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Inspector-filled description of one arena: player and boss spawn points, camera, mutant spawn
/// objects and the root to activate, exposed through read-only properties.
/// </summary>
[System.Serializable]
public class Location
{
    [SerializeField]
    private Transform playerSpawner;

    [SerializeField]
    private Transform bossSpawner;

    [SerializeField]
    private Transform camera;

    [SerializeField]
    private GameObject[] mutantSpawn;

    [SerializeField]
    private GameObject parent;

    public GameObject Parent {
        get
        {
            return parent;
        }
    }

    public Transform PlayerSpawner
    {
        get
        {
            return playerSpawner;
        }
    }

    public Transform BossSpawner
    {
        get
        {
            return bossSpawner;
        }
    }

    public Transform Camera
    {
        get
        {
            return camera;
        }
    }

    public GameObject[] MutantSpawn
    {
        get
        {
            return mutantSpawn;
        }
    }
}

public class SceneBossController : MonoBehaviour {

    [SerializeField]
    private GameObject player;

    [SerializeField]
    private List<Location> locations;

    [SerializeField]
    private MutantSpawner mutantSpawner;

    [SerializeField]
    private Transform camerAim;

    [SerializeField]
    private PlayerMovment playerMovment;

    [SerializeField]
    private PlayerControl playerControl;

    [SerializeField]
    private GameController gameController;

    [SerializeField]
    private GameObject loader;

    private Location location;

    void Awake()
    {
        System.Random rnd = new System.Random();
        // Next(Count) picks uniformly from 0 to Count - 1, so at least one location must be
        // configured.
        location = locations[rnd.Next(locations.Count)];
        location.Parent.SetActive(true);
        Animator anim  = location.Camera.gameObject.GetComponent<Animator>();

        player.transform.position = location.PlayerSpawner.position;
        Vector3 dir = (location.BossSpawner.position - player.transform.position).normalized;
        // Yaw from Atan2(x, z) turns the player toward the boss, e.g. a boss along +z gives 0°.
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        player.transform.SetEulerY(angle);
        // The camera rig starts on the player with the same yaw, so CameraStalker's lerp begins
        // with no gap.
        camerAim.transform.position = player.transform.position;
        camerAim.transform.SetEulerY(angle);
        camerAim.GetComponent<CameraStalker>().Init(player.transform);

        if (DWChapters.selectedChapter != null)
        {
            var boss = DWChapters.selectedChapter.bossChapter;
            // spawnDelay becomes the pause between waves and count the mutants per wave.
            mutantSpawner.Init(player.transform, location.BossSpawner, boss.bossId, location.MutantSpawn.ToList(), boss.spawnDelay, boss.count, boss.tier);
        }
        else
        {
            // Defaults: boss index 3, 2 s between waves, 5 mutants per wave, tier 1; bossList
            // therefore needs at least four entries.
            mutantSpawner.Init(player.transform, location.BossSpawner, 3, location.MutantSpawn.ToList(), 2f, 5, 1);
        }
        GameController.instance.UnCacheProgress();
        loader.SetActive(false);
    }
}
