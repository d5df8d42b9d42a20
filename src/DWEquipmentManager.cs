/*
 * Holds the player's equipped weapons, ammo, supports and clothing as static state and persists it
 * as one semicolon-separated record. The public getters layer rules over the stored fields: try
 * mode and the tutorial override the first weapon, try mode overrides the ammo, and each second
 * slot reads as None unless it is unlocked permanently or by a timer that is still running. Equip
 * methods change only memory, while clothing and the unlock methods save at once, so callers save
 * after equipping. Load fills the fields, and both Load and EquipAmmo raise bulletChangeEvent.
 */
using UnityEngine;
using System;
using System.Text;

public static class DWEquipmentManager
{
	public const int LOW_AMMO_WARNING_AMOUNT = 50;

	public static WeaponType firstWeaponSlot
	{
		get
		{
			// Try mode takes precedence over the tutorial, which forces the first weapon whatever
			// the stored value is.
			if(TryModeInfo.tryModeActive && TryModeInfo.weaponTested != WeaponType.None)
				return TryModeInfo.weaponTested;

            if(TutorialManager.currentState == TutorialState.InProgress)
            {
                // return always bull, ignore actual slot value
                return WeaponType.Bull;
            }

			return _firstWeaponSlot;
		}
	}
	
	public static WeaponType secondWeaponSlot
	{
		get
		{
			// The stored value is kept while the slot is locked and reads again once either unlock
			// applies.
			if(isSecondWeaponSlotEnabled() || isSecondWeaponSlotTimeEnabled())
				return _secondWeaponSlot;
			return WeaponType.None;
		}
	}
	
	/// <summary>
	/// Raised after EquipAmmo changes the slot and after every Load, including one that failed.
	/// </summary>
	public static event Action bulletChangeEvent;

	public static BulletType bulletSlot
	{
		get
		{
			if(TryModeInfo.tryModeActive && TryModeInfo.bulletTested != BulletType.None)
				return TryModeInfo.bulletTested;
			
			return _bulletSlot;
		}
	}
	
	public static SupportType firstSupportSlot
	{
		get
		{
			return _firstSupportSlot;
		}
	}
	
	public static SupportType secondSupportSlot
	{
		get
		{
			if(isSecondSupportSlotEnabled() || isSecondSupportSlotTimeEnabled())
				return _secondSupportSlot;
			return SupportType.None;
		}
	}
	
	public static ClothingType equippedClothing
	{
		get
		{
			return _equippedClothing;
		}
	}

	
	static WeaponType _firstWeaponSlot;
	/// <summary>
	/// Load overwrites this initial value whenever the stored record parses that far.
	/// </summary>
	static WeaponType _secondWeaponSlot = WeaponType.Laser;
	
	static BulletType _bulletSlot;
	
	static SupportType _firstSupportSlot = SupportType.None;
	static SupportType _secondSupportSlot = SupportType.None;
	
	static ClothingType _equippedClothing;

	static bool _wep2slotEnabled;
	static bool _support2slotEnabled;
	/// <summary>
	/// These are unlock deadlines in UTC. A time in the past, including the DateTime.MinValue that
	/// a stored 0 produces, means the slot is locked.
	/// </summary>
	static DateTime _wep2slotTimedEnableUntil;
	static DateTime _support2slotTimedEnableUntil;

	
	public static bool EquipFirstWeapon(WeaponType weapon)
	{
		bool canEquipDropped = true;

		if(canEquipDropped)
		{
			_firstWeaponSlot = weapon;
			return true;
		}
		
		return false;
	}
	
	public static bool EquipSecondWeapon(WeaponType weapon)
	{
		bool canEquipDropped = true;
		bool canEquipCP = true;

		if(canEquipDropped && canEquipCP)
		{
			_secondWeaponSlot = weapon;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Pack types are stored as their base type, so BasicPack equips Basic and this method never
	/// leaves a pack in the slot.
	/// </summary>
	public static bool EquipAmmo(BulletType ammo)
	{
		switch(ammo)
		{
		case BulletType.BasicPack:
			ammo = BulletType.Basic;
			break;
		case BulletType.ExploPack:
			ammo = BulletType.Explo;
			break;
		case BulletType.PiercingPack:
			ammo = BulletType.Piercing;
			break;
		}

		bool canEquipDropped = true;
		if(canEquipDropped)
		{
			_bulletSlot = ammo;

			if(bulletChangeEvent != null)
				bulletChangeEvent();
			
			return true;
		}
		
		return false;
	}


	public static bool IsAmmoEquipped(BulletType type, bool noHacksPlease = false)
	{
		// With noHacksPlease set, the type is compared as given, so asking about a pack is true
		// only when the slot holds that exact pack. The comparison goes through bulletSlot, so try
		// mode applies.
		if(!noHacksPlease)
		{
			switch(type)
			{
			case BulletType.BasicPack:
				type = BulletType.Basic;
				break;
			case BulletType.ExploPack:
				type = BulletType.Explo;
				break;
			case BulletType.PiercingPack:
				type = BulletType.Piercing;
				break;
			}
		}

		return bulletSlot == type;
	}
	
	public static bool EquipFirstSupport(SupportType support)
	{
		bool canEquipDropped = true;
		
		if(canEquipDropped)
		{
			_firstSupportSlot = support;
			return true;
		}
		
		return false;
	}
	
	public static bool EquipSecondSupport(SupportType support)
	{
		bool canEquipDropped = true;
		bool canEquipCP = true;
		
		if(canEquipDropped && canEquipCP)
		{
			_secondSupportSlot = support;
			return true;
		}
		
		return false;
	}
	
	public static bool EquipClothing(ClothingType clothing)
	{
		bool canEquipDropped = true;

		if(canEquipDropped)
		{
			_equippedClothing = clothing;
			// Unlike the other Equip methods, this one saves immediately.
			Save();
			return true;
		}
		
		return false;
	}
	
	public static bool isSecondWeaponSlotEnabled()
	{
		return _wep2slotEnabled;
	}
	
	public static bool isSecondSupportSlotEnabled()
	{
		return _support2slotEnabled;
	}

	public static bool isSecondWeaponSlotTimeEnabled()
	{
		return DateTime.UtcNow < _wep2slotTimedEnableUntil;
	}

	public static bool isSecondSupportSlotTimeEnabled()
	{
		return DateTime.UtcNow < _support2slotTimedEnableUntil;
	}

	public static TimeSpan secondWeaponSlotTimeLeft()
	{
		TimeSpan timeLeft = _wep2slotTimedEnableUntil - DateTime.UtcNow;
		// The result is clamped, so an expired deadline reports zero rather than a negative span.
		return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
	}

	public static TimeSpan secondSupportSlotTimeLeft()
	{
		TimeSpan timeLeft = _support2slotTimedEnableUntil - DateTime.UtcNow;
		return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
	}

	public static void EnableSecondWeaponSlot()
	{
		_wep2slotEnabled = true;
		// Unlocking also empties the stored slot, so any earlier value is dropped.
		_secondWeaponSlot = WeaponType.None;
		Save();
	}
	
	public static void EnableSecondSupportSlot()
	{
		_support2slotEnabled = true;
		_secondSupportSlot = SupportType.None;
		Save();
	}

	public static void TimedEnableSecondWeaponSlot(int timeInSeconds)
	{
		// An open window is not extended, so a call while the slot is unlocked changes nothing.
		// With 86400 seconds given at noon UTC, the slot stays open until noon the next day.
		if(!isSecondWeaponSlotTimeEnabled())
		{
			_wep2slotTimedEnableUntil = DateTime.UtcNow.AddSeconds(timeInSeconds);
			Save();
		}
	}

	public static void TimedEnableSecondSupportSlot(int timeInSeconds)
	{
		if(!isSecondSupportSlotTimeEnabled())
		{
			_support2slotTimedEnableUntil = DateTime.UtcNow.AddSeconds(timeInSeconds);
			Save();
		}
	}
	
	private const string EQUIPMENT_PREFS_KEY = "eq_prefs_key";
	
	public static void Load()
	{
		try
		{
            // The fields are, in order: two unlock flags, two deadlines as DateTime binary values,
            // first and second weapon, bullet, first and second support, and clothing. The
            // fallback string uses the same layout and applies when nothing is stored.
            var split = SecurePrefs.GetString(EQUIPMENT_PREFS_KEY, "1;0;0;0;0;1;0;999;999;0").Split(';');

			_wep2slotEnabled = int.Parse(split[0]) != 0;
			_support2slotEnabled = int.Parse(split[1]) != 0;

			var wep2slot = long.Parse(split[2]);
			var support2slot = long.Parse(split[3]);

			_wep2slotTimedEnableUntil = DateTime.FromBinary(wep2slot);
			_support2slotTimedEnableUntil = DateTime.FromBinary(support2slot);

			_firstWeaponSlot = (WeaponType)int.Parse(split[4]);
			_secondWeaponSlot = (WeaponType)int.Parse(split[5]);

			_bulletSlot = (BulletType)int.Parse(split[6]);

			_firstSupportSlot = (SupportType)int.Parse(split[7]);
			_secondSupportSlot = (SupportType)int.Parse(split[8]);

			_equippedClothing = (ClothingType)int.Parse(split[9]);
		}
		catch(Exception)
		{
			// Any parse or index failure, such as a record with fewer than ten fields, clears the
			// stored prefs. Fields read before the failure keep their new values.
			Global.SafeClearPrefs();
		}

		if(bulletChangeEvent != null)
			bulletChangeEvent();
	}

	public static void Save()
	{
		StringBuilder sb = new StringBuilder();

		sb.Append(_wep2slotEnabled.ToBit()).Append(';');
		sb.Append(_support2slotEnabled.ToBit()).Append(';');

		// ToBinary keeps the DateTime kind, so FromBinary in Load restores the same instant.
		sb.Append(_wep2slotTimedEnableUntil.ToBinary()).Append(';');
		sb.Append(_support2slotTimedEnableUntil.ToBinary()).Append(';');

		sb.Append((int)_firstWeaponSlot).Append(';');

		sb.Append((int)_secondWeaponSlot).Append(';');

        // unlimited default equipped
		sb.Append(((_bulletSlot == BulletType.None || _bulletSlot == BulletType.Unlimited) ? (int)BulletType.Unlimited : (int)_bulletSlot)).Append(';');

		sb.Append((int)_firstSupportSlot).Append(';');

		sb.Append((int)_secondSupportSlot).Append(';');

		// The trailing separator makes Split produce an eleventh, empty field, which Load ignores.
		sb.Append((int)_equippedClothing).Append(';');

		SecurePrefs.SetString(EQUIPMENT_PREFS_KEY, sb.ToString());
		// PlayerPrefs.Save forces pending preference writes to storage.
		PlayerPrefs.Save();
	}
}
