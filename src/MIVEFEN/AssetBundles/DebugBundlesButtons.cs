 
using UnityEngine;
using UnityEngine.UI;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// Optional debug buttons for asset bundles, kept alive across scene loads.
	/// </summary>
	public class DebugBundlesButtons : MonoBehaviour
	{
		private void Awake()
		{
			// The object stays alive across scene loads.
			DontDestroyOnLoad(gameObject);
		}
	}
}
