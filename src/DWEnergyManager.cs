/*
 * Tracks an energy counter capped at maxEnergy that refills one unit per interval, scaled by the
 * equipped clothing's recharge multiplier. Init loads the saved count, credits units earned while
 * the game was closed, and hooks pause and quit to save state and schedule local notifications. A
 * single refill coroutine, run on a dispatcher component on the persistent anchor, adds a unit
 * each interval. It is stopped when the counter fills, and spending restarts it.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using System.Collections;
using System.Globalization;

public static class DWEnergyManager {
	/// <summary>
	/// Seconds of margin: the energy notification is skipped when full refill is less than this far
	/// away, and upgrade notifications fire this long after their due time.
	/// </summary>
	private const double MIN_NOTIF_TIME = 30;
	
	public const int maxEnergy = 10;

	private const float _loadingTimePerUnit = 10f;
	
	private static CoroutineDispatcher _coroutineDispatcher;
	private const string ENDLESS_ENERGY_KEY = "4aac9f76b63ad8ef0ad87bf071816e27501928b9";

	/// <summary>
	/// Handle of the running refill enumerator, or null when none runs; StartRefill checks it to
	/// avoid a second routine.
	/// </summary>
	private static IEnumerator _refillC;
	
	private static int _energy;
	
	/// <summary>
	/// UTC moment the unit now charging began; that unit is due one loadingTimePerUnit later.
	/// </summary>
	private static DateTime _loadingStartTime;
	
	private static bool initialized;
	
	private const string prefsKey = "dwEnergy";

	/// <summary>
	/// Adds the dispatcher lazily and re-adds it after Unity destroys it, because a destroyed Unity
	/// object tests as false.
	/// </summary>
	private static CoroutineDispatcher coroutineDispatcher {
		get {
			if (!_coroutineDispatcher) {
				_coroutineDispatcher = PersistentAnchor.Get().gameObject.AddComponent<CoroutineDispatcher>();
			}
			return _coroutineDispatcher;
		}
	}
	
	public static bool endlessEnergy {
		get { return SecurePrefs.GetString(ENDLESS_ENERGY_KEY, "false") == "_true_"; } 
		set {
			CancelNotification();

			SecurePrefs.SetString(ENDLESS_ENERGY_KEY, value ? "_true_" : "false");
			PlayerPrefs.Save();
		}
	}
	
	public static int energy { get { return _energy; } }

	static TimeSpan loadingTimePerUnit {
		get {
			// Example: a multiplier of 0.5 gives 10 × 0.5 = 5 minutes per unit. The value is
			// recomputed on every read, so changing clothing also changes the unit already
			// charging.
			return TimeSpan.FromMinutes(_loadingTimePerUnit * GSClothing.GetClothingParams(DWEquipmentManager.equippedClothing).energyRechargeMultiplier);
		}
	}

	public static TimeSpan timeUntilRefill {
		get {
			if (_energy >= maxEnergy) {
				return TimeSpan.Zero;	
			}
			
			// Time to the next single unit, not to a full counter, clamped to zero when overdue.
			TimeSpan timeUntilNext = (loadingTimePerUnit - (DateTime.UtcNow - _loadingStartTime));
			return timeUntilNext > TimeSpan.Zero ? timeUntilNext : TimeSpan.Zero;
		}
	}
	
	public static void Init() {
		// Keeps the pause and quit handlers below from being subscribed twice.
		if (initialized) {
			return;
		}
		
		initialized = true;
		CancelNotification();
		
		Load();

		if (!_coroutineDispatcher) _coroutineDispatcher = PersistentAnchor.Get().gameObject.AddComponent<CoroutineDispatcher>();
		
		// Pause saves state and stops the refill routine, leaving Load to re-credit elapsed
		// wall-clock time on resume. Resume reloads and clears the notifications scheduled at
		// pause.
		DWApplicationEventManager.instance.onPause += delegate(bool pause) {
			if (pause) {
				Save();
				
				MonoBehExtensions.StopCoroutineSafe(coroutineDispatcher, _refillC); _refillC = null;
				
				SetupNotification();
			} else {
				Load();

				CancelNotification();
			}
		};
		
		DWApplicationEventManager.instance.onQuit += delegate() {
			Save();
			
			SetupNotification();
		};

		DebugConsole.AppendUI(DebugUI);
	}

	static void Load() {
		// Saved form is "count#time"; with nothing stored, the default is a full counter stamped
		// now. Invariant culture on both write and parse keeps the timestamp readable across
		// device locales.
		Match match = Regex.Match(SecurePrefs.GetString(prefsKey, maxEnergy + "#" + DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)), "^([0-9]+)#(.*)$");
		
		_energy = int.Parse(match.Result("$1"));
		_loadingStartTime = DateTime.Parse(match.Result("$2"), CultureInfo.InvariantCulture);

		if (_energy >= maxEnergy) {
			return;
		}		

		// Offline catch-up adds one unit per whole interval elapsed. Example: 5 units, a 10-minute
		// interval and 25 minutes elapsed give 7 units with 5 minutes left over.
		TimeSpan timeDiff = DateTime.UtcNow - _loadingStartTime;

		while (timeDiff >= loadingTimePerUnit && _energy < maxEnergy) {
			timeDiff -= loadingTimePerUnit; _energy++;
		}
		
		if (_energy < maxEnergy) {
			// Back-dating by the leftover keeps partial progress on the next unit, and initial
			// mode lets the routine finish that unit from this start time.
			_loadingStartTime = DateTime.UtcNow - timeDiff;

			StartRefill(true);
		}
	}
	
	static void Save() {
		SecurePrefs.SetString(prefsKey, string.Format(CultureInfo.InvariantCulture, "{0}#{1}", _energy, _loadingStartTime));
		
		PlayerPrefs.Save();
	}

	static bool notificationSet;

	static void SetupNotification() {
		if (notificationSet) CancelNotification();

		if (!endlessEnergy && energy < maxEnergy) {
			// Example: 7 units, a unit started 3 minutes ago and a 10-minute interval put full
			// refill 30 minutes after that start, 27 minutes from now.
			DateTime fullRefillTime = _loadingStartTime + loadingTimePerUnit.Multiply(maxEnergy - _energy);
			if (fullRefillTime.AddSeconds(- MIN_NOTIF_TIME) >= DateTime.UtcNow)
				Notifications.CreateSingleNotification(fullRefillTime.ToLocalTime(), Lang.instance.notification_energy_title,
												Lang.instance.notification_energy_message, 0);
		}

		// Notification ids are 0 for energy, 1000 plus the key for weapon upgrades, and 2000 plus
		// the slot for powerups, so none of them overwrite another.
		foreach (var pendingUpgrade in PlayerInfo.weaponUpgradesPending) {
			DateTime notifTime;
			if ((notifTime = pendingUpgrade.Value.ToLocalTime().AddSeconds(MIN_NOTIF_TIME)) > DateTime.Now) {
				Notifications.CreateSingleNotification(
					notifTime,
					Lang.instance.weapon_upgrade_notif_title,
					Lang.instance.weapon_upgrade_notif_message,
					1000 + (int)pendingUpgrade.Key);
			}
		}

		// Exactly four powerup slots are read, so the pending list must hold at least four
		// entries.
		for (int i = 0; i < 4; ++i) {
			var pendingUpgrades = PlayerInfo.GetPendingPowerupUpgrades();
			DateTime notifTime;
			if ((notifTime = pendingUpgrades[i].ToLocalTime().AddSeconds(MIN_NOTIF_TIME)) > DateTime.Now) {
				Notifications.CreateSingleNotification(
					notifTime,
					Lang.instance.powerup_upgrade_notif_title,
					Lang.instance.powerup_upgrade_notif_message,
					2000 + i);
			}
		}

		notificationSet = true;
	}
	
	static void CancelNotification() {
		Notifications.ClearNonRepeatingNotifications();

		notificationSet = false;
	}
	
	/// <summary>
	/// In initial mode the first wait uses the existing start time, so a partly charged unit
	/// completes on schedule. Each later unit restarts the clock as it begins. It polls every
	/// frame, so interval changes apply at once.
	/// </summary>
	private static IEnumerator RefillWaitRoutine(bool initial) {
		if (initial) {
			while ((loadingTimePerUnit - (DateTime.UtcNow - _loadingStartTime)).TotalSeconds > 0) yield return null;
			AddEnergy(1);
		}
		
		while (true) {
			_loadingStartTime = DateTime.UtcNow;

			while ((loadingTimePerUnit - (DateTime.UtcNow - _loadingStartTime)).TotalSeconds > 0) yield return null;
			AddEnergy(1);
		}
	}
	
	static void StartRefill(bool initial = false) {
		// Only one routine runs at a time; spending while it runs does not reset the charge timer.
		if (_refillC != null) {
			return;
		}
		
		_refillC = RefillWaitRoutine(initial);
		coroutineDispatcher.RunCoroutine(_refillC);
	}
	
	public static void AddEnergy(int amount, bool canExceedMaximum = false) {
		// At the cap, normal gains are dropped. With canExceedMaximum the cap is bypassed, so 9 +
		// 5 gives 14.
		if (_energy >= maxEnergy && !canExceedMaximum) {
			return;
		}

		_energy = canExceedMaximum ? _energy + amount : Mathf.Min(_energy + amount, maxEnergy);
		
		// Clearing the handle after stopping lets a later spend start a fresh routine.
		if (_energy >= maxEnergy) {
			MonoBehExtensions.StopCoroutineSafe(coroutineDispatcher, _refillC); _refillC = null;
		}
	}
	
	public static bool CanUseEnergy(int amount) {
		// During the tutorial any amount passes, matching UseEnergy, which deducts nothing then.
		return _energy >= amount || TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking;
	}

	public static bool TryUseEnergy(int amount) {
		// Endless energy reports success without calling UseEnergy, leaving the counter untouched.
		if (endlessEnergy) {
			return true;
		}
		else if (amount > energy) {
			return false;
		} else {
			UseEnergy(amount);
			return true;
		}
	}
	
	public static void UseEnergy(int amount) {
		if(TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking) return;

		_energy -= amount;

		// Overspending through UseEnergy directly floors the counter at zero.
		if (_energy < 0) {
			_energy = 0;
		}
		
		if(_energy < maxEnergy) {
			StartRefill();
		}
	}
	
	private static void DebugUI() {
	}
}
