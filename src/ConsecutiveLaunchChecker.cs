/*
 * Counts the days since a stored first-login date while launches stay on consecutive days, and
 * saves the pair as "count.date" in PlayerPrefs. Load runs at Start and Check runs again on each
 * resume. A gap or unreadable data restarts the count at zero from now.
 */
using System;
using UnityEngine;

public class ConsecutiveLaunchChecker : MonoBehaviour
{
	private const string datePrefsKey = "date";
	private static ConsecutiveLaunchChecker instance;

	private int consecutiveDaysSinceFirstLogin;
	private DateTime firstLoginDate;

	private void Start()
	{
		// Set before Load, since Load's reset path goes through the static instance.
		instance = this;
		Load();
	}

	private void Load()
	{
		try
		{
			var stored = PlayerPrefs.GetString(datePrefsKey);

			if(!string.IsNullOrEmpty(stored))
			{
				var parts = stored.Split('.');
				var storedDate = DateTime.Parse(parts[1]).ToUniversalTime();

				consecutiveDaysSinceFirstLogin = Int32.Parse(parts[0]);
				firstLoginDate = storedDate;

				Check();
			}
			else
			{
				Reset();
			}
		}
		catch(Exception)
		{
			Reset();
		}
	}

	private void Save()
	{
		PlayerPrefs.SetString(datePrefsKey, consecutiveDaysSinceFirstLogin + "." + firstLoginDate.ToString("u"));
		PlayerPrefs.Save();
	}

	public static void Reset()
	{
		if(instance)
			instance.InstanceReset();
	}

	private void InstanceReset()
	{
		consecutiveDaysSinceFirstLogin = 0;
		firstLoginDate = DateTime.UtcNow;
		Save();
	}

	private void Check()
	{
		int daysDifference = (DateTime.UtcNow - firstLoginDate).Days;

		// Elapsed days may equal the count or exceed it by one: a stored 3 with 4 days elapsed
		// becomes 4, while 6 days elapsed resets.
		if(daysDifference >= consecutiveDaysSinceFirstLogin && daysDifference <= consecutiveDaysSinceFirstLogin + 1)
		{
			consecutiveDaysSinceFirstLogin = daysDifference;
			Save();
		}
		else
		{
			Reset();
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if(instance && !paused)
			Check();
	}
}
