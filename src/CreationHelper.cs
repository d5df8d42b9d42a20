using UnityEngine;

public static class CreationHelper
{
	/// <summary>
	/// Spawns a copy of the prefab under parent, at localPos in the parent's space.
	/// </summary>
	public static GameObject SpawnLocal(GameObject prefab, Transform parent, Vector3 localPos) {
		GameObject spawned = Object.Instantiate(prefab, parent);
		spawned.transform.localPosition = localPos;
		return spawned;
	}
}
