using UnityEngine;

/// <summary>
/// String prefs for values the game keeps out of sight; stored as plain PlayerPrefs under the
/// same key, so PlayerPrefs.HasKey sees them. Callers save PlayerPrefs themselves.
/// </summary>
public static class SecurePrefs {
	public static string GetString(string key, string defaultValue = "") {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
