using UnityEngine;
 
using MIVEFEN.LitJson;

namespace MIVEFEN.AssetBundles
{
	// ----------------------------------------------
	/// <summary>
	/// Contains information about a probably downloading/downloaded/cached asset bundle,
	/// including progress, version, url, id, bundle object and dependencies
	/// </summary>
	public class AssetBundleInfo
	{
		public string id;
		public int version;
		public string url;
		public int sizeInKB;
		public uint crc;
		public string[] tags = new string[0];
		
		[JsonIgnore] public AssetBundle assetBundle;
		[JsonIgnore] public bool isBeingDownloaded;
		
		/// <summary>
		/// Cached copy of the last progress read, so the value stays readable after CleanLoadOps
		/// drops the load operation.
		/// </summary>
		private float downloadProgress;
		public string[] deps = null;
		public bool isLocal = false;
		[JsonIgnore] public WWW loadOp;
		[JsonIgnore] public Coroutine loadCoroutine;
		/// <summary>
		/// Kilobytes downloaded, progress times sizeInKB; for example 0.25 progress of a 400 KB
		/// bundle gives 100.
		/// </summary>
		private float kbDownloaded;

		public AssetBundleInfo() {
		}

		public AssetBundleInfo( string strUrlIn, int intVersionIn) {
			url = strUrlIn;
			version = intVersionIn;
		}

		/// <summary>
		/// Gets the WWW load operation download progress.
		/// </summary>
		/// <value>The download progress.</value>
		[JsonIgnore] public float DownloadProgress {
			get
			{
				if (loadOp != null) {
					downloadProgress = loadOp.progress;
				}
				return downloadProgress;	
			}
		}

		/// <summary>
		/// Gets the downloaded KB calculate from the loadOp progress x sizeInKB.
		/// </summary>
		/// <value>The downloaded K.</value>
		[JsonIgnore] public float KBDownloaded {
			get {
				if (loadOp != null) {
					// Progress runs from 0 to 1, so the result runs from zero to sizeInKB.
					kbDownloaded = loadOp.progress*sizeInKB;
				}
				return kbDownloaded;
			}
		}
		
		public void MergeWith (AssetBundleInfo other) {
			// An equal version still takes the other side's url, size and local flag, so a newer
			// source can replace the location without a version bump. The id, crc, tags and deps
			// are never merged.
			if (other.version >= version) {
				version = other.version;
				url = other.url;
				sizeInKB = other.sizeInKB;
				isLocal = other.isLocal;
			}
		}
		
		public void CleanLoadOps()
		{
			if (loadOp != null)
			{
				loadOp.Dispose();
				loadOp = null;
			}
			loadCoroutine = null;
		}

		public void ClearLoadProgress()
		{
			kbDownloaded = 0;
			downloadProgress = 0;
		}

		public bool HasDependencies()
		{
			return deps != null && deps.Length > 0;
		}

		public AssetBundleInfo Clone()
		{
			// This is a shallow copy. The tags and deps arrays, the bundle and the load operation
			// are shared with the original.
			return MemberwiseClone() as AssetBundleInfo;
		}

		public override string ToString ()
		{
			// The format indexes are out of order on purpose: {4} is tags and {3} is the
			// downloading flag.
			return string.Format ("[AssetBundleInfo: assetBundle={0}, version={1}, id={2} tags={4} dl={3}]", 
			                      assetBundle == null ? "NULL" : "REF OK",
			                      version,
			                      id,
			                      isBeingDownloaded,
			                      AssetBundleHelper.ToPrintableString(tags)
			                     );
		}
	}
}
