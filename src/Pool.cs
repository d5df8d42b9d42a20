using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of its prefabs under itself; item i is a copy of prefabs[i]. GetItem takes a
/// copy out (making a new one when none is free, or when a free one was destroyed), PoolItem.Remove
/// hands it back.
/// </summary>
public class Pool : MonoBehaviour {
	public PoolItem[] prefabs;
	[Tooltip("Copies of each prefab made by Init")]
	public int copies = 1;

	List<PoolItem>[] free;

	public int Size {
		get { return prefabs.Length; }
	}

	/// <summary>
	/// Makes the copies the first time; later calls keep the pool as it is.
	/// </summary>
	public void Init() {
		if (free != null)
			return;
		free = new List<PoolItem>[prefabs.Length];
		for (int i = 0; i < prefabs.Length; i++) {
			free[i] = new List<PoolItem>();
			for (int j = 0; j < copies; j++)
				Return(Create(i));
		}
	}

	PoolItem Create(int i) {
		PoolItem item = Instantiate(prefabs[i], transform);
		item.pool = this;
		item.prefabIndex = i;
		return item;
	}

	/// <summary>
	/// Takes out an active copy of prefab i and sends it OnSpawned.
	/// </summary>
	public T GetItem<T>(int i) where T : Component {
		PoolItem item = null;
		while (item == null && free[i].Count > 0) {
			item = free[i][free[i].Count - 1];
			free[i].RemoveAt(free[i].Count - 1);
		}
		if (item == null)
			item = Create(i);
		item.inPool = false;
		item.gameObject.SetActive(true);
		item.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return item.GetComponent<T>();
	}

	/// <summary>
	/// Looks at prefab i without taking anything out.
	/// </summary>
	public T PeekItem<T>(int i) where T : Component {
		return prefabs[i].GetComponent<T>();
	}

	public T GetRandomItem<T>() where T : Component {
		return GetItem<T>(Random.Range(0, prefabs.Length));
	}

	public void Return(PoolItem item) {
		if (item.inPool)
			return;
		item.inPool = true;
		item.gameObject.SetActive(false);
		item.transform.parent = transform;
		free[item.prefabIndex].Add(item);
	}
}
