using System;
using System.Collections;
 
using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// Helper class for asset bundles - it is a singleton that other classes call to run coroutines
	/// </summary>
	public class StaticCoroutineAnchor : MonoBehaviour {

		public static StaticCoroutineAnchor instance;

		static StaticCoroutineAnchor ()
		{
			// The static constructor creates the anchor on first use of the class, and
			// DontDestroyOnLoad keeps coroutines running across scene loads.
			instance = AssetBundleHelper.SpawnScriptInstance<StaticCoroutineAnchor>();
			DontDestroyOnLoad(instance.gameObject);
		}

		/// <summary>
		/// Sets a parent for the Gameobject.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public void SetParent(Transform parent)
		{
			transform.parent = parent;
		}
		
		/// <summary>
		/// Starts a coroutine
		/// </summary>
		/// <returns>The coro.</returns>
		/// <param name="coro">Coro.</param>
		public static Coroutine StartCoro (IEnumerator coro) {
			// If the anchor has been destroyed, nothing starts and null is returned, so callers
			// must handle a null Coroutine.
			if (instance) {
				return instance.StartCoroutine (coro);
			}
			return null;
		}

		public static Coroutine StartCoroWithCallback(IEnumerator coro, Action onComplete)
		{
			if (instance) {
				return instance.StartCoroutine(instance.CoroutineWithCallback(coro, onComplete));
			}
			return null;
		}

		private IEnumerator CoroutineWithCallback(IEnumerator coro, Action onComplete)
		{
			// The callback runs after the inner coroutine finishes. If the wrapper is stopped, the
			// callback never runs.
			yield return StartCoroutine(coro);
			if (onComplete != null) {
                onComplete ();
			}
		}

		public static void StopCoro(Coroutine coro)
		{
			if (instance && coro != null) {
				instance.StopCoroutine(coro);
			}
		}
		
		private void OnDestroy()
		{
			// Destroying the anchor stops every bundle load without finalizing it, which leaves
			// isBeingDownloaded set.
			StopAllCoroutines();
		}
	}
}
