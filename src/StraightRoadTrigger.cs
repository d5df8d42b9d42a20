/*
 * Counts the straight segments the player enters, shown in the debug console, and allows zombie
 * spawning only while the player is inside a segment's trigger.
 */
using UnityEngine;
using System;
public class StraightRoadTrigger : MonoBehaviour
{
    static int currentSegment;
    static bool initialized;
    static Action wv;
    private void Awake()
    {
        // The static flag means only the first instance registers the label.
        if (initialized) return;
        currentSegment = 0;
        DebugConsole.AppendUI(() => {
            GUILayout.Label("Current segment: " + currentSegment);
        });
        initialized = true;
    }

    public static void Reset() => currentSegment = 0;

    private void OnTriggerEnter()
    {
       ZombieSpawner.canSpawn = true;
       currentSegment++;
    }

    private void OnTriggerExit()
    {
        ZombieSpawner.canSpawn = false;
    }
}
