/*
 * A debug panel with one row per requested asset bundle, spawned once and kept across scene loads.
 * It listens to AssetBundleManager's download-requested, unloaded and cache-cleared events to add,
 * remove or wipe rows. Each frame it also shows whether the cache is ready and how much disk it
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace MIVEFEN.AssetBundles
{
	public class DebugBundleItemList : MonoBehaviour
	{
		public static bool isCreated = false;
		
		public Object bundleItem;
		public RectTransform tf;
		public Text spaceDisplay;
		public Text readyDisplay;
		public EventSystem eventSystem;
		
		private bool persistItemsThroughUnloading = false;

		private Dictionary<string, DebugBundleItem> items = new Dictionary<string, DebugBundleItem>();
		private bool visible = true;

		public static DebugBundleItemList Create()
		{
			var instance = AssetBundleHelper.Spawn<DebugBundleItemList>("AssetBundlesDebug/DebugBundleItemList", new Vector3());
			DontDestroyOnLoad(instance.gameObject);
			// AssetBundleManager.DebugListToggle checks this static flag so that it spawns the
			// panel only once and then just toggles it.
			isCreated = true;
			return instance;
		}
		
		private void Awake()
		{
			AssetBundleManager.BundleDownloadRequestedEvent += HandleBundleDownloadRequestedEvent;
			AssetBundleManager.BundleUnloadedEvent += HandleBundleUnloadedEvent;
			AssetBundleManager.CacheClearedEvent += HandleCacheClearedEvent;
			// Starts after one second and repeats every second.
			InvokeRepeating("RefreshEventSystem", 1f, 1f);
		}

		private void HandleBundleDownloadRequestedEvent(AssetBundleInfo bundleInfo)
		{
			if (!items.ContainsKey(bundleInfo.id)) {
				// The cast means bundleItem must be a GameObject prefab carrying a
				// DebugBundleItem.
				var item = Instantiate(bundleItem) as GameObject;
				item.GetComponent<RectTransform>().SetParent(tf, false);
				var debugBundleItem = item.GetComponent<DebugBundleItem>();
				debugBundleItem.bundleInfo = bundleInfo;
				// A new row follows the current ToggleAction visibility.
				debugBundleItem.gameObject.SetActive(visible);
				items.Add(bundleInfo.id, debugBundleItem);
			}
		}

		private void HandleBundleUnloadedEvent(string bundleName)
		{
			// This flag is never set to true here, so rows of unloaded bundles are always removed.
			if (!persistItemsThroughUnloading && items.ContainsKey(bundleName)) {
				Destroy(items[bundleName].gameObject);
				items.Remove(bundleName);
			}
		}

		private void HandleCacheClearedEvent()
		{
			foreach (var entry in items) {
				Destroy(entry.Value.gameObject);
			}
			items.Clear();
		}

		private void Update()
		{
			readyDisplay.text = Caching.ready ? "READY" : "NOT READY";
			// Integer division by one million rounds down, so 2,500,000 bytes shows as "2MB".
			spaceDisplay.text = (Caching.spaceOccupied / 1000000).ToString() + "MB/" + (Caching.maximumAvailableDiskSpace / 1000000).ToString() + "MB";
		}

		private void RefreshEventSystem()
		{
			// Turns this panel's EventSystem on only if no other one is current, so that two are
			// never active at once.
			eventSystem.enabled = !EventSystem.current || EventSystem.current == eventSystem;

		}

		public void ToggleAction () {
			visible = !visible;
			foreach (var item in items) {
				item.Value.gameObject.SetActive(visible);
			}
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}
		
		private void OnDestroy()
		{
			// The events are static, so removing the handlers keeps the manager from calling into
			// a destroyed object.
			AssetBundleManager.BundleDownloadRequestedEvent -= HandleBundleDownloadRequestedEvent;
			AssetBundleManager.BundleUnloadedEvent -= HandleBundleUnloadedEvent;
			AssetBundleManager.CacheClearedEvent -= HandleCacheClearedEvent;
		}
	}
}
