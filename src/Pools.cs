using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed pool over objects that already exist. They wait inactive under parent; Push hands out one
/// (null when all are out) and Return takes it back.
/// </summary>
public class Pools<T> where T : Component {
	readonly List<T> free;
	readonly Transform parent;

	public Pools(List<T> items, Transform parent) {
		this.parent = parent;
		free = new List<T>();
		foreach (T item in items)
			Return(item);
	}

	public T Push() {
		T item = null;
		while (item == null && free.Count > 0) {
			item = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		if (item != null)
			item.gameObject.SetActive(true);
		return item;
	}

	/// <summary>
	/// Returning an item twice keeps one entry.
	/// </summary>
	public void Return(T item) {
		if (free.Contains(item))
			return;
		item.gameObject.SetActive(false);
		item.transform.parent = parent;
		free.Add(item);
	}
}
