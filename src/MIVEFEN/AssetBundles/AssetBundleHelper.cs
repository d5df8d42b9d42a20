using System.Collections.Generic;

using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	public static class AssetBundleHelper
	{
		/// <summary>
		/// Instantiates the prefab at the Resources path and returns its T component.
		/// </summary>
		public static T Spawn<T>(string path, Vector3 position) where T : Component
		{
			var prefab = Resources.Load<GameObject>(path);
			return Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<T>();
		}

		/// <summary>
		/// Creates a new GameObject named after T that carries a T.
		/// </summary>
		public static T SpawnScriptInstance<T>() where T : Component
		{
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}

		public static string ToPrintableString(IEnumerable<string> items)
		{
			return string.Join(", ", items);
		}
	}
}
