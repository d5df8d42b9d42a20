using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// Debugging UI for Asset Bundle downloads (uses oldstyle Unity system with buttons) - cache clearing,
	/// test download and cancel, downloading of AssetBundle manifest.
	/// </summary>
	public class DebugAssetBundles : MonoBehaviour
	{
		private List<BundleManifestPair> bundles = new List<BundleManifestPair>();

		private void OnGUI()
		{
			if (GUILayout.Button("DL Manifest")) {
				StartCoroutine(DLManifest());
			}
			if (GUILayout.Button("Clear")) {
				AssetBundleManager.ClearCache();
			}
			if (GUILayout.Button("Test dl")) {
				// The bundle id here must exist in the config, or the call silently does nothing.
				AssetBundleManager.LoadAssetBundle("altfonts");
			}
			if (GUILayout.Button("Cancel dl")) {
				AssetBundleManager.CancelDownload("altfonts");
			}
			if (GUILayout.Button("Save builtin\nconfig")) {
				AssetBundleManager.SaveBuiltinConfig();
			}

			if (GUILayout.Button("Wait\nTest")) {
				// The string form of StartCoroutine is needed so the coroutine can be found by
				// name.
				StartCoroutine("Wait5Test");
			}
		}

		/// <summary>
		/// Loads the manifest bundle and collects the names and hashes of all bundles in it.
		/// </summary>
		/// <returns>The manifest</returns>
		private IEnumerator DLManifest()
		{
			// The manifest is loaded like any other bundle under the id "manifest".
			var manifestBundle = AssetBundleManager.GetAssetBundle("manifest");
			if (!manifestBundle) {
				yield return AssetBundleManager.LoadAssetBundle("manifest");
				manifestBundle = AssetBundleManager.GetAssetBundle("manifest");
			}
			// If the load failed, manifestBundle is null and this line throws.
			AssetBundleManifest abm = manifestBundle.LoadAsset<AssetBundleManifest>("assetbundlemanifest");
			foreach (var bundle in abm.GetAllAssetBundles()) {
				// Entries are appended every time, so repeated presses collect duplicates.
				bundles.Add(new BundleManifestPair(bundle, abm.GetAssetBundleHash(bundle)));
			}
		}


		[Serializable]
		class BundleManifestPair
		{
			public string bundle;
			public Hash128 hash;
			public string hashString;

			public BundleManifestPair() {
			}
			
			public BundleManifestPair(string bundle, Hash128 hash) {
				this.bundle = bundle;
				this.hash = hash;
				this.hashString = hash.ToString();
			}
		}
		
		#region TMP
		private IEnumerator Wait5Test()
		{
			yield return StartCoroutine(Wait5());
		}
		
		private IEnumerator Wait5()
		{
			yield return new WaitForSeconds(5);
		}
		#endregion TMP
	}
}
