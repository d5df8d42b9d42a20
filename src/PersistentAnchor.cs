/*
 * Lazily creates one GameObject that survives scene loads; its transform parents other persistent
 * objects, and Get builds it on first use.
 */
using System;
using UnityEngine;

public static class PersistentAnchor
{
	private static Transform anchor;
	private static bool created = false;

	public static Transform Get()
	{
		if (!created) Create();
		return anchor;
	}

	public static void Create()
	{
		// The created flag makes repeated calls return the same anchor.
		if (!created)
		{
			GameObject aGameObject = new GameObject("PersistentAnchor");
			UnityEngine.Object.DontDestroyOnLoad(aGameObject);
			anchor = aGameObject.transform;
			created = true;
		}
	}
}
