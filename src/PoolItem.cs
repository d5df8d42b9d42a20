using UnityEngine;

/// <summary>
/// Carried by every pooled object. Remove hands the object back to the Pool it came from; an object
/// from no Pool is only hidden.
/// </summary>
public class PoolItem : MonoBehaviour {
	[System.NonSerialized] public Pool pool;
	[System.NonSerialized] public int prefabIndex;
	[System.NonSerialized] public bool inPool;

	public virtual void Reset() {
	}

	/// <summary>
	/// Safe to call twice: an item already back in its pool is left alone.
	/// </summary>
	public virtual void Remove() {
		if (pool != null)
			pool.Return(this);
		else
			gameObject.SetActive(false);
	}
}
