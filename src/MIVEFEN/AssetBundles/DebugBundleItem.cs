/*
 * One debug row bound to an AssetBundleInfo and redrawn every frame from its progress, while the
 * cached and local flags are read only once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// UI item for asset bundle downloading - shows low-level download info.
	/// Display updates - sizes, progress, "active downloading" indicator.
	/// </summary>
	public class DebugBundleItem : MonoBehaviour
	{
		public AssetBundleInfo bundleInfo;
		public Text nameDisplay;
		public Text downloadedDisplay;
		public Slider progressSlider;
		public Text progressDisplay;
		public Image downloadingStatus;

		public bool isCached;
		public bool isLocal;

		private void Start()
		{
			name = "BundleItem|"+bundleInfo.id;
			// These are a snapshot taken at Start and are not refreshed later.
			isCached = AssetBundleManager.IsCached(bundleInfo.id);
			isLocal = bundleInfo.isLocal;
		}

		private void Update()
		{
			Refresh();
		}

		private void Refresh()
		{
			nameDisplay.text = bundleInfo.id;
			// Local wins over cached, and the size is rounded up: 0.25 progress of 401 KB gives
			// 100.25, shown as "101KB".
			downloadedDisplay.text = isLocal ? "LOCAL " : 
				isCached ? "CACHED" : Mathf.CeilToInt(bundleInfo.KBDownloaded)+"KB";
			progressSlider.value = bundleInfo.DownloadProgress;
			// The percentage is rounded up too: 0.421 shows as 43.
			progressDisplay.text = Mathf.CeilToInt(bundleInfo.DownloadProgress*100).ToString();
			downloadingStatus.color = bundleInfo.isBeingDownloaded ? new Color(0.7f, 1f, 0.7f) : new Color(1f, 1f, 1f);
		}
	}
}
