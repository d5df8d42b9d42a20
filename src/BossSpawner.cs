/*
 * Counts road segments the player enters and, once far enough along, assigns and initialises the
 * first boss handed in. The threshold is the selected chapter's bossPosition, or 15 segments when
 * no chapter is selected. Pause, Resume, Stop and Reset forward to that boss; Stop and Reset also
 * clear the count and the boss so the next run can assign a new one.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using Random = UnityEngine.Random;

public sealed class BossSpawner : MonoBehaviour
{
    #region Variables
    const int SURVIVAL_BOSS_DISTANCE = 15;
    private static BossSpawner _instance;  
    public Transform player;

    private int currentSegment;
    private BossAI spawnedBoss;
    #endregion

    #region Public functions
    public static BossSpawner instance
    {
        get { return _instance; }
    }

    public void StartRun()
    {
        currentSegment = 0;
    }

    public void Pause()
    {
        if (spawnedBoss != null)
        {
            spawnedBoss.Pause();
        }
    }

    public void Resume()
    {
        if (spawnedBoss != null)
        {
            spawnedBoss.Resume();
        }
    }

    public void Stop()
    {
        if (spawnedBoss != null)
        {
            spawnedBoss.Stop();
        }
        currentSegment = 0;
        spawnedBoss = null;
    }

    public void Reset()
    {
        if (spawnedBoss != null)
        {
            spawnedBoss.Reset();
        }
        currentSegment = 0;
        spawnedBoss = null;
    }

    public static void StraightRoadTriggerEnter(BossAI segmentBoss)
    {
        if (_instance == null)
        {
            return;
        }

        // Counting continues after a boss is assigned or when segmentBoss is null.
        _instance.currentSegment++;

        if (_instance.spawnedBoss == null && segmentBoss != null)
        {
            // Example: with no chapter selected, the 15th trigger that carries a boss initialises
            // it with tier 0.
            if ((DWChapters.selectedChapter != null && _instance.currentSegment >= DWChapters.selectedChapter.bossPosition)
                || (DWChapters.selectedChapter == null && _instance.currentSegment >= SURVIVAL_BOSS_DISTANCE))
            {
                _instance.spawnedBoss = segmentBoss;
                segmentBoss.Init(0, _instance.player);
            }
        }
    }
    #endregion

    #region MonoBehaviour Callbacks
    void Start()
    {
        // The instance is set in Start, so triggers firing before Start are ignored; OnDestroy
        // clears it.
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }
    #endregion
}
