/*
 * Allows zombie spawning while something is inside this trigger volume.
 */
using UnityEngine;

public class SpawnableTrigger : MonoBehaviour {
	void OnTriggerEnter()
	{
		ZombieSpawner.canSpawn = true;
	}

	void OnTriggerExit()
	{
		ZombieSpawner.canSpawn = false;
	}
}
