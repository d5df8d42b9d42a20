using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// This class is for managing low-level downloading and caching of Asset Bundles
	/// and loading assets from them.
	/// </summary>
	public static class AssetBundleManager
	{
		public static event Action<AssetBundleInfo> BundleDownloadRequestedEvent;
		public static event Action<string> BundleUnloadedEvent;
		public static event Action CacheClearedEvent;
		public static event Action<string> DownloadHangedEvent;
		
		private const string ConfigPrefsKey = "AssetBundleConfig";
		
		/// <summary>
		/// This is seconds of unchanged progress before DownloadHangedEvent fires once for that
		/// stall.
		/// </summary>
		private static readonly float HangTimeLimit = 5f; // 5 seconds limit of zero progress
		
		/// <summary>
		/// URL of the server config for asset bundles.
		/// If empty, server config will not be loaded
		/// </summary>
		private static string configURL = string.Empty;
		
		/// <summary>
		/// Currently used config - merged builtin and downloaded
		/// </summary>
		private static AssetBundleConfig config;
		
		/// <summary>
		/// Flag indicating whether config was loaded ok and can be used
		/// </summary>
		private static bool configFileOK = true;
		
		/// <summary>
		/// History of downloads of asset bundles.
		/// Does not contain history of cache only loads
		/// </summary>
		private static List<string> history = new List<string>();
		
		private static DebugBundleItemList debugList;

		/// <summary>
		/// Which bundle is currently being downloaded - just one, no multiple operations at once
		/// </summary>
		private static AssetBundleInfo currentlyDownloadedItem;

		/// <summary>
		/// Gets the currently downloaded item progress.
		/// </summary>
		/// <value>The current item progress.</value>
		public static float CurrentItemProgress
		{
			get
			{
				return currentlyDownloadedItem != null ? currentlyDownloadedItem.DownloadProgress : 0f;
			}
		}
		
		/// <summary>
		/// Test/debugging flag
		/// </summary>
		public static bool DebugUseLocalConfig { get; set; }

		/// <summary>
		/// The builtin config must load first, because LoadSavedConfig merges into it. If there is
		/// no builtin config resource, config stays null and the later merge throws.
		/// </summary>
		static AssetBundleManager() {
			LoadBuiltinConfig();
			LoadSavedConfig();
		}
		
		/// <summary>
		/// Gets the builtin config path in the local app resources directory.
		/// </summary>
		/// <value>The builtin config path.</value>
		private static string BuiltinConfigPath {
			get { return "AssetBundles/config"; }
		}
		
		/// <summary>
		/// Gets or sets the config URL - what is downloaded from the server.
		/// If null or empty, no config will be downloaded!
		/// </summary>
		public static string ConfigURL { 
			get { return configURL; } 
			set { configURL = value; }
		}

		public static AssetBundle GetAssetBundle(string id, bool ignoreDependencies = true)
		{
			if (IsBundleInfoValid(id)) {
				var info = config[id];
				// A bundle whose dependencies are not all loaded is reported as missing unless
				// ignoreDependencies is true.
				if (ignoreDependencies || !info.HasDependencies() || AreAllDependenciesLoaded(info)) {
					return info.assetBundle;
				}
			}
			return null;
		}

		/// <summary>
		/// Determines whether there is a configured asset bundle for the tag.
		/// </summary>
		/// <returns><c>true</c> if there is a tag; otherwise, <c>false</c>.</returns>
		/// <param name="tag">Tag.</param>
		public static bool HasBundleTag(string tag)
		{
			return config.bundlesByTag.ContainsKey(tag);
		}

		/// <summary>
		/// Gets the bundle identifiers for a tag.
		/// </summary>
		/// <returns>The bundle identifiers.</returns>
		/// <param name="tag">Tag.</param>
		public static List<string> GetBundleIdsByTag(string tag)
		{
			if (HasBundleTag(tag)) {
				return config.bundlesByTag[tag];
			}
			return new List<string>();
		}

		public static List<string> GetDependenciesFor(string id, bool recursive = false)
		{
			if (IsBundleInfoValid(id)) {
				var list = new List<string>();
				if (recursive) {
					GetDependenciesRecursive(id, list);
					return list;
				}
				// The non-recursive list starts with the id itself, followed by its direct deps.
				// The recursive list puts every dependency before the id that needs it.
				list.Add(id);
				if (config[id].HasDependencies()) {
					list.AddRange(config[id].deps);
				}
				return list;
			}
			return null;
		}

		private static void GetDependenciesRecursive(string id, List<string> dependencies)
		{
			if (IsBundleInfoValid(id)) {
				var info = config[id];
				if (info.HasDependencies()) {
					foreach (var dep in info.deps) {
						// The Contains check skips dependencies already collected. An id is added
						// only after its children, so a cycle is not caught until the repeated id
						// is in the list.
						if (!dependencies.Contains(dep)) {
							GetDependenciesRecursive(dep, dependencies);
						}
					}
				}
				dependencies.Add(id);
			}
		}

		private static bool AreAllDependenciesLoaded(AssetBundleInfo assetBundleInfo)
		{
			bool ok = true;
			foreach (var dep in assetBundleInfo.deps) {
				if (GetAssetBundle(dep) == null) {
					ok = false;
					break;
				}
			}
			return ok;
		}

		/// <summary>
		/// Loads the asset bundle from a cached place or from downloads it from a server.
		/// </summary>
		/// <param name="id">Id of the asset bundle.</param>
		/// <param name="onComplete">Optional callback when attempt is done</param>
		public static Coroutine LoadAssetBundle(string id, Action onComplete = null)
		{
			if (IsBundleInfoValid(id)) {
				var assetBundleInfo = config[id];
				if (assetBundleInfo.assetBundle != null) {
					// Already loaded and valid
					return null;
				}
				bool waiting = assetBundleInfo.isBeingDownloaded;
				Coroutine loadCoroutine;
				if (onComplete == null) {
					loadCoroutine = StaticCoroutineAnchor.StartCoro(LoadAssetBundle(assetBundleInfo));
				} else {
					loadCoroutine = StaticCoroutineAnchor.StartCoroWithCallback (LoadAssetBundle (assetBundleInfo), onComplete);
				}
				// The download's coroutine is stored for CancelDownload to stop; a second request only
				// waits for it. With a callback, this is the wrapper coroutine.
				if (!waiting) {
					assetBundleInfo.loadCoroutine = loadCoroutine;
				}
				return loadCoroutine;
			}
			return null;
		}

		/// <summary>
		/// Loading routine - local, cached or download.
		/// </summary>
		/// <returns><code>IEnumerator</code> required for async operation.</returns>
		/// <param name="assetBundleInfo">Asset bundle info.</param>
		private static IEnumerator LoadAssetBundle(AssetBundleInfo assetBundleInfo)
		{
			// A second request for the same bundle only waits for the first one. It never starts a
			// parallel load.
			if (assetBundleInfo.isBeingDownloaded) {
				// Already preparing for download
				// Wait until valid and then return
				while (assetBundleInfo.isBeingDownloaded) {
					yield return null;
				}
			} else {
				if (BundleDownloadRequestedEvent != null) {
					BundleDownloadRequestedEvent(assetBundleInfo);
				}
				// Only the latest started item is tracked. Concurrent loads of different bundles
				// overwrite this value.
				currentlyDownloadedItem = assetBundleInfo;
				assetBundleInfo.isBeingDownloaded = true;
				AddToHistory(assetBundleInfo.id);
				if (assetBundleInfo.isLocal) {
					var bundleAsset = Resources.Load<TextAsset>("AssetBundles/LocalBundles/"+assetBundleInfo.id);
					if (!bundleAsset) {
						FinalizeDownload(assetBundleInfo, null, "No local bundle");
						yield break;
					}
					var bundleBytes = bundleAsset.bytes;
					if (bundleBytes.Length == 0) {
						FinalizeDownload(assetBundleInfo, null, "Empty local data");
						yield break;
					}
					var req = AssetBundle.LoadFromMemoryAsync (bundleBytes);
					while (!req.isDone) {
						yield return null;
					}
					FinalizeDownload (assetBundleInfo, req.assetBundle, null);
				} else {
					float hangTime = 0f;
					float lastProgress = 0f;
					bool hangDetected = false;
					// The version passed here is the cache key. Raising the version in the config
					// forces a new download.
					using (var www = WWW.LoadFromCacheOrDownload(config.GetUrl(assetBundleInfo.id), assetBundleInfo.version)) {
						assetBundleInfo.loadOp = www;
						while (!www.isDone) {
							// Time accumulates only while progress stays the same. Any change
							// resets the hang timer and allows another hang event.
							if (Mathf.Approximately(lastProgress, www.progress)) {
								hangTime += Time.deltaTime;
							} else {
								hangTime = 0f;
								hangDetected = false;
							}

							// The stall test is skipped at full progress, so a long final
							// decompress at 1.0 is not reported as a hang.
							if (hangTime > HangTimeLimit && !Mathf.Approximately(www.progress, 1f)) {
								if (!hangDetected) {
									hangDetected = true;
									if (DownloadHangedEvent != null) {
										DownloadHangedEvent(assetBundleInfo.id);
									}
								}
							} else {
								lastProgress = www.progress;
							}

							yield return null;
						}
						// The error is checked before touching the bundle, so a failed download
						// never assigns a bundle.
						if (www.error != null) {
							FinalizeDownload(assetBundleInfo, null, www.error);
							yield break;
						} else {
							FinalizeDownload(assetBundleInfo, www.assetBundle, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether given id contains valid config.
		/// </summary>
		/// <returns><c>true</c> if is bundle info valid the specified id; otherwise, <c>false</c>.</returns>
		/// <param name="id">Identifier.</param>
		private static bool IsBundleInfoValid(string id)
		{
			if (!config.ContainsKey(id)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Finalizes the download - update states and error outs.
		/// </summary>
		/// <param name="assetBundleInfo">Asset bundle info.</param>
		/// <param name="bundle">Bundle.</param>
		/// <param name="error">Error.</param>
		private static void FinalizeDownload(AssetBundleInfo assetBundleInfo, AssetBundle bundle, string error)
		{
			// History and flags are updated even on error or cancel, so waiting callers always
			// leave their wait loop.
			CompleteInHistory(assetBundleInfo.id, error);
			assetBundleInfo.isBeingDownloaded = false;
			assetBundleInfo.CleanLoadOps();
			if (!string.IsNullOrEmpty(error)) {
				return;
			}
			assetBundleInfo.assetBundle = bundle;
		}

		public static AssetBundleInfo GetBundleInfo(string id)
		{
			if (IsBundleInfoValid(id)) {

				return config[id];
			}
			return null;
		}

		/// <summary>
		/// Gets the total size in KB for bundles (0 if there all requested are valid and cached).
		/// </summary>
		/// <returns>The total size in KB for bundles.</returns>
		/// <param name="bundleIds">Bundle identifiers.</param>
		/// <param name="uncachedOnly">If set to <c>true</c> uncached only.</param>
		public static int GetTotalSizeInKBForBundles(IEnumerable<string> bundleIds, bool uncachedOnly = true)
		{
			int total = 0;
			foreach (string id in bundleIds) {
				if (IsBundleInfoValid(id)) {
					// Local bundles count as cached, so they never add to the uncached total.
					if (!uncachedOnly || !IsCached(id)) {
						total += config[id].sizeInKB;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Can cancel a missing or already downloaded bundle - so can be used without a check.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public static void CancelDownload (string id) {
			if (IsBundleInfoValid(id)) {
				CancelDownload(config[id]);
			}
		}
			
		/// <summary>
		/// Cancel an in-progress download.
		/// </summary>
		/// <param name="assetBundleInfo">Asset bundle info.</param>
		private static void CancelDownload(AssetBundleInfo assetBundleInfo)
		{
			if (assetBundleInfo.isBeingDownloaded) {
				// The coroutine is stopped before finalizing. Otherwise it could still finalize
				// with a bundle after the cancel.
				StaticCoroutineAnchor.StopCoro(assetBundleInfo.loadCoroutine);
				FinalizeDownload(assetBundleInfo, null, "Cancelled");
			}
		}

		public static void CancelAllDownloads() {
			// CancelDownload only changes fields, not the dictionary, so iterating config here
			// stays valid.
			foreach (var info in config) {
				if (info.Value.isBeingDownloaded) {
					CancelDownload(info.Value);
				}
			}
		}

		/// <summary>
		/// Download the config JSON file from a server.
		/// </summary>
		public static IEnumerator DownloadConfigFile()
		{
			if (String.IsNullOrEmpty(ConfigURL)) {
				configFileOK = true;
				yield break;
			}
			using (var www = new WWW(ConfigURL)) {
				// configFileOK becomes true on success, and also when no URL is set. It is false
				// after a failed request or a config that fails to parse or merge.
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) {
					configFileOK = false;
				} else {
					configFileOK = SaveNewConfig(www.text);
				}
			}
		}
		
		/// <summary>
		/// Determines whether config file was downloaded and successfully updated.
		/// </summary>
		/// <returns><c>true</c> if config file is ok; otherwise, <c>false</c>.</returns>
		public static bool IsConfigFileOK()
		{
			return configFileOK;
		}

		/// <summary>
		/// Determines whether is cached the specified id's version.
		/// </summary>
		/// <returns><c>true</c> if is cached the specified id; otherwise, <c>false</c>.</returns>
		public static bool IsCached(string id)
		{
			if (IsBundleInfoValid(id)) {
				var info = config[id];
				if (info.isLocal) {
					return true;
				}
				return Caching.IsVersionCached(config.GetUrl(id), info.version);
			}
			return false;
		}

		/// <summary>
		/// Unload the specified asset bundle
		/// </summary>
		/// <param name="id">Unique id with full path and extension.</param>
		/// <param name="allObjects">If true, then objects are immediately destroyed</param>
		public static void Unload(string id, bool allObjects)
		{
			if (IsBundleInfoValid(id)) {
				Unload(config[id], allObjects);
			}
		}

		/// <summary>
		/// Unload the specified asset bundle info & notify about unloading
		/// </summary>
		/// <param name="assetBundleInfo">Asset bundle info.</param>
		/// <param name="allObjects">If allObjects, then objects are immediately destroyed</param>
		private static void Unload(AssetBundleInfo assetBundleInfo, bool allObjects)
		{
			if (assetBundleInfo.assetBundle) {
				assetBundleInfo.assetBundle.Unload(allObjects);
				assetBundleInfo.assetBundle = null;
				if (BundleUnloadedEvent != null) {
					BundleUnloadedEvent(assetBundleInfo.id);
				}
			}
		}
		
		/// <summary>
		/// Unload all asset bundles in memory - optionally clear all transient state
		/// </summary>
		/// <param name="allObjects">If allObjects, then objects are immediately destroyed</param>
		/// <param name="clearLoadProgress">If true, clear load progress info</param>
		public static void UnloadAll(bool allObjects, bool clearLoadProgress = true)
		{
			foreach (var entry in config) {
				var assetBundleInfo = entry.Value;
				Unload(assetBundleInfo, allObjects);
				if (clearLoadProgress) {
					assetBundleInfo.ClearLoadProgress();
				}
			}
		}
		
		/// <summary>
		/// Clears the cache.
		/// </summary>
		public static void ClearCache()
		{
			UnloadAll(false);
			// Bundles are unloaded first without destroying objects, because cached files in use
			// cannot be removed. The event is raised only if cleaning succeeds.
			var success = Caching.CleanCache();
			if (!success) {
				return;
			}

			if (CacheClearedEvent != null) {
				CacheClearedEvent();
			}
		}


		private static void AddToHistory(string id)
		{
			history.Add(id); // will add all even multiple attempts (to see download continuation), will not add cached ones
		}

		/// <summary>
		/// Writes to history download result
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="error">Error.</param>
		private static void CompleteInHistory(string id, string error)
		{
			// LastIndexOf marks the most recent attempt, since retries add repeated entries.
			var entryIndex = history.LastIndexOf(id);
			if (entryIndex == -1) {
				// No such id (?) nevermind
				return;
			} 
			if (string.IsNullOrEmpty (error)) {
				history[entryIndex] += " OK";
			} else {
				history [entryIndex] += " ERROR: " + error;
			}
		}

		/// <summary>
		/// Gets the history string of downloads so far
		/// </summary>
		/// <returns>The history string.</returns>
		public static string GetHistoryString()
		{
			return AssetBundleHelper.ToPrintableString(history);
		}

		private static void LoadBuiltinConfig()
		{
			var resource = Resources.Load<TextAsset>(BuiltinConfigPath);
			if (!resource) {
				return;
			}
			var json = resource.text;
			if (string.IsNullOrEmpty(json)) {
				return;
			}
			config = AssetBundleConfig.FromJson(json);
		}

		public static void SaveBuiltinConfig()
		{
        }

		/// <summary>
		/// Saves the config to PlayerPrefs storage
		/// </summary>
		/// <param name="jsonString">Json string.</param>
		private static bool SaveNewConfig(string jsonString)
		{
			// saving flow - combine newly downloaded with existing one, save
			try {
				var newConfig = AssetBundleConfig.FromJson(jsonString);
				// A parse or merge failure returns false. In that case the saved prefs do not
				// change.
				config.MergeWith(newConfig);

				// Only the raw downloaded text is saved, not the merged result. On the next start
				// it is merged again over the builtin config.
				PlayerPrefs.SetString(ConfigPrefsKey, jsonString);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		private static void LoadSavedConfig()
		{
			var json = PlayerPrefs.GetString(ConfigPrefsKey);
			if (!String.IsNullOrEmpty(json)) {
				var newConfig = AssetBundleConfig.FromJson(json);
				config.MergeWith(newConfig);
			} else {
				// The first time - all configs on disk should be saved
				SaveNewConfig (config.ToJson ());
			}
		}

		public static void DebugListToggle(bool on)
		{
			if (on) {
				if (!DebugBundleItemList.isCreated) {
					debugList = DebugBundleItemList.Create();
				} else {
					debugList.SetActive(true);
				}
			} else if (DebugBundleItemList.isCreated) {
				debugList.SetActive(false);
			}
		}

		public static string GetDebugString()
		{
			return config.GetDebugString();
		}

		private static string GetTag()
		{
      return "[AssetBundleManager] ";
		}
	}
}
