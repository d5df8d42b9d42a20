using UnityEngine;

namespace MIVEFEN.Other.Info
{
	/// <summary>
	/// Holds the player's privacy-policy consent. The consent keys are cached before
	/// PlayerPrefs.DeleteAll and written back after it, so a profile reset keeps the consent.
	/// </summary>
	public class PrivacyPolicy : MonoBehaviour
	{
		public const string ACCEPTED_KEY = "PrivacyPolicyAccepted";
		private static int? cachedAccepted;

		public static void CachePrefsState()
		{
			cachedAccepted = PlayerPrefs.HasKey(ACCEPTED_KEY) ? PlayerPrefs.GetInt(ACCEPTED_KEY) : (int?)null;
		}

		public static void ResavePrefsState()
		{
			if (cachedAccepted.HasValue) PlayerPrefs.SetInt(ACCEPTED_KEY, cachedAccepted.Value);
		}
	}
}
