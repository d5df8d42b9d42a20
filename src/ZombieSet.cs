using UnityEngine;

/// <summary>
/// The zombies a wave draws from (WaveParams.zombieSetID names it): one pool of zombie prefabs, each
/// carrying a ZombieAI.
/// </summary>
public class ZombieSet : MonoBehaviour {
	public int setID;
	public Pool pool;

	public static ZombieSet GetZombieSetById(int id) {
		foreach (ZombieSet set in FindObjectsOfType<ZombieSet>())
			if (set.setID == id)
				return set;
		return null;
	}

	/// <summary>
	/// A random kind from the set, taken out of its pool.
	/// </summary>
	public GameObject GetZombie() {
		return pool.GetRandomItem<ZombieAI>().gameObject;
	}
}
