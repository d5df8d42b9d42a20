using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The player profile: currencies, experience, ammo, supports, weapon and powerup levels with
/// their timed upgrades, and outfits. Save writes it through SecurePrefs, Load reads it back.
/// Diamonds are the premium currency the code also calls crystals and skulls.
/// </summary>
public static class PlayerInfo {
	/// <summary>
	/// LevelIndicator stops updating at level 100, so the level goes no higher.
	/// </summary>
	public const int MAX_LEVEL = 100;

	const string PROFILE_KEY = "playerProfile";
	const string WEAPONS_KEY = "playerWeapons";
	const string POWERUPS_KEY = "playerPowerups";
	const string OUTFITS_KEY = "playerOutfits";
	const string SPECIAL_COUNT_KEY = "specialOfferCount";

	public static event Action InsufficientCurrenciesEvent;
	public static event Action LevelUpEvent;
	public static event Action<int> onChangeGrenadeAmount;
	public static event Action<int> onChangeMolotovAmount;

	static int coins, diamonds, xp;
	public static int Coins { get { return coins; } }
	public static int Diamonds { get { return diamonds; } }
	public static int bloodyCoinsAmount;
	public static int zombiesKilled;

	public static int Level { get; private set; }
	public static readonly GSCharacterProgress characterProgress = new GSCharacterProgress();

	public static int bulletsNormal, bulletsPiercing, bulletsExplo;

	public static DWSupport support1, support2;
	static int grenades, molotovs;
	public static int fastReloadAmount, defibrilatorAmount, multicoinsAmount;

	static int[] weaponLevels;
	/// <summary>
	/// UTC end of each running weapon upgrade; the level rises by one when it ends.
	/// </summary>
	public static readonly Dictionary<WeaponType, DateTime> weaponUpgradesPending = new Dictionary<WeaponType, DateTime>();

	/// <summary>
	/// One slot per powerup, at (int)type for the shop's 0-2 and at (int)type - 1000 for the older
	/// 1000-1003, as the powerup texts are indexed. A pending end of default(DateTime) means none.
	/// </summary>
	static int[] powerupLevels;
	static DateTime[] powerupUpgradesPending;

	public static bool[] unlockedOutfits;

	static readonly Dictionary<RewardType, GSRewardType> dwRewardTypes = new Dictionary<RewardType, GSRewardType> {
		{ RewardType.Coins, GSRewardType.Coins }, { RewardType.Skulls, GSRewardType.Crystals },
		{ RewardType.Grenade, GSRewardType.Rocket }, { RewardType.FastReload, GSRewardType.NoOverheating },
		{ RewardType.Defibrilator, GSRewardType.Medpack }, { RewardType.BulletsNormal, GSRewardType.BulletsRegular },
		{ RewardType.BulletsExplo, GSRewardType.BulletsExplo }, { RewardType.BulletsPiercing, GSRewardType.BulletsPiercing },
		{ RewardType.Clothing, GSRewardType.Clothing }, { RewardType.Weapon, GSRewardType.Weapon },
		{ RewardType.NoAds, GSRewardType.NoAds }, { RewardType.EndlessEnergy, GSRewardType.EndlessEnergy }
	};

	static PlayerInfo() {
		SetDefaults();
	}

	/// <summary>
	/// A new profile owns the two weapons DWEquipmentManager equips by default, the free outfit and
	/// one unit of basic ammo, so the first run can be played, and the crystals for the common chest
	/// the tutorial's last step has the player buy.
	/// </summary>
	static void SetDefaults() {
		coins = xp = zombiesKilled = 0;
		diamonds = DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common];
		bulletsNormal = DWShopInfo.bulletAmountInPack[BulletType.Basic];
		bulletsPiercing = bulletsExplo = 0;
		grenades = molotovs = fastReloadAmount = defibrilatorAmount = multicoinsAmount = 0;
		weaponLevels = new int[(int)WeaponType.END];
		weaponLevels[(int)WeaponType.RadiatorBlaster] = weaponLevels[(int)WeaponType.Laser] = 1;
		weaponUpgradesPending.Clear();
		powerupLevels = new int[4];
		powerupUpgradesPending = new DateTime[4];
		unlockedOutfits = new bool[(int)ClothingType.END];
		unlockedOutfits[(int)ClothingType.PrimeSoldier] = true;
		SetLevel();
	}

	public static void Load() {
		SetDefaults();
		string profile = SecurePrefs.GetString(PROFILE_KEY);
		if(profile != string.Empty) {
			long[] p = Helper.ParseStringToLongArray(profile, ';');
			coins = (int)p[0]; diamonds = (int)p[1]; xp = (int)p[2]; zombiesKilled = (int)p[3];
			bulletsNormal = (int)p[4]; bulletsPiercing = (int)p[5]; bulletsExplo = (int)p[6];
			grenades = (int)p[7]; molotovs = (int)p[8];
			fastReloadAmount = (int)p[9]; defibrilatorAmount = (int)p[10]; multicoinsAmount = (int)p[11];

			long[] w = Helper.ParseStringToLongArray(SecurePrefs.GetString(WEAPONS_KEY), ';');
			for(int i = 0; i < weaponLevels.Length; i++) {
				weaponLevels[i] = (int)w[i];
				if(w[weaponLevels.Length + i] != 0)
					weaponUpgradesPending[(WeaponType)i] = DateTime.FromBinary(w[weaponLevels.Length + i]);
			}

			string outfits = SecurePrefs.GetString(OUTFITS_KEY);
			for(int i = 0; i < unlockedOutfits.Length; i++)
				unlockedOutfits[i] = outfits[i] == '1';
		}

		string powerups = SecurePrefs.GetString(POWERUPS_KEY);
		if(powerups != string.Empty) {
			long[] p = Helper.ParseStringToLongArray(powerups, ';');
			for(int i = 0; i < powerupLevels.Length; i++) {
				powerupLevels[i] = (int)p[i];
				powerupUpgradesPending[i] = DateTime.FromBinary(p[powerupLevels.Length + i]);
			}
		}
		SetLevel();
	}

	public static void Save() {
		SecurePrefs.SetString(PROFILE_KEY, new StringBuilder().AppendMany(';', coins, diamonds, xp, zombiesKilled,
			bulletsNormal, bulletsPiercing, bulletsExplo, grenades, molotovs, fastReloadAmount, defibrilatorAmount, multicoinsAmount).ToString());

		// Levels first, then each upgrade's end as DateTime.ToBinary, 0 when none runs.
		long[] w = new long[2 * weaponLevels.Length];
		for(int i = 0; i < weaponLevels.Length; i++) {
			w[i] = weaponLevels[i];
			DateTime end;
			if(weaponUpgradesPending.TryGetValue((WeaponType)i, out end))
				w[weaponLevels.Length + i] = end.ToBinary();
		}
		SecurePrefs.SetString(WEAPONS_KEY, new StringBuilder().AppendMany(';', w).ToString());
		SecurePrefs.SetString(OUTFITS_KEY, new StringBuilder().AppendCollection(unlockedOutfits).ToString());

		SavePowerupLevels();
	}

	public static void SavePowerupLevels() {
		long[] p = new long[2 * powerupLevels.Length];
		for(int i = 0; i < powerupLevels.Length; i++) {
			p[i] = powerupLevels[i];
			p[powerupLevels.Length + i] = powerupUpgradesPending[i].ToBinary();
		}
		SecurePrefs.SetString(POWERUPS_KEY, new StringBuilder().AppendMany(';', p).ToString());
		PlayerPrefs.Save();
	}

	public static void Reset() {
		SetDefaults();
		PlayerPrefs.DeleteKey(SPECIAL_COUNT_KEY);
		Save();
	}

	// Currencies

	public static void AddCoins(int amount) {
		coins += amount;
	}

	public static void AddDiamonds(int amount) {
		diamonds += amount;
	}

	public static bool TryToSpend(int price) {
		return Spend(ref coins, price, Stats.Stat.CoinsSpent);
	}

	public static bool TryToSpendSkulls(int price) {
		return Spend(ref diamonds, price, Stats.Stat.SkullsSpent);
	}

	/// <summary>Pays price out of balance and adds it to the spending stat (read by the spending achievements).</summary>
	static bool Spend(ref int balance, int price, Stats.Stat spent) {
		if(balance < price) {
			if(InsufficientCurrenciesEvent != null)
				InsufficientCurrenciesEvent();
			return false;
		}
		balance -= price;
		Save();
		Stats.SetStatValue((int)spent, Stats.GetStatValue(spent) + price);
		Stats.Save();
		return true;
	}

	// Experience

	/// <summary>
	/// Total XP to reach a level. Nothing in the game states it; each level takes 50 XP times the
	/// level being left, the amount TDustDebugScript.AddExperience grants: 50 XP reaches level 2,
	/// 150 level 3.
	/// </summary>
	static int XpForLevel(int level) {
		return 25 * level * (level - 1);
	}

	static void SetLevel() {
		Level = 1;
		while(Level < MAX_LEVEL && xp >= XpForLevel(Level + 1))
			Level++;
		characterProgress.SetCharacterProgress(Level, null);
	}

	public static float LevelProgress {
		get {
			if(Level >= MAX_LEVEL)
				return 1f;
			return (float)(xp - XpForLevel(Level)) / (XpForLevel(Level + 1) - XpForLevel(Level));
		}
	}

	/// <summary>
	/// Each level gained pays its DWPlayerLevelManager reward and raises LevelUpEvent.
	/// </summary>
	public static void AddXP(int amount) {
		int oldLevel = Level;
		xp += amount;
		SetLevel();
		for(int level = oldLevel + 1; level <= Level; level++) {
			DWPlayerLevelManager.RewardPlayer(level);
			if(LevelUpEvent != null)
				LevelUpEvent();
		}
	}

	public static void AddLevels(int levels) {
		AddXP(XpForLevel(Mathf.Min(Level + levels, MAX_LEVEL)) - xp);
	}

	// Ammo and supports

	/// <summary>
	/// Packs count as their base type. stockOnly false gives -1, an unlimited reserve, for basic
	/// rounds while the infinite-ammo boost runs; the stock checks test the boost themselves.
	/// </summary>
	public static int GetAmmoAmount(BulletType type, bool stockOnly = true) {
		switch(type) {
		case BulletType.Basic:
		case BulletType.BasicPack:
		case BulletType.Unlimited:
			if(!stockOnly && DWSupportManager.InfiniteAmmo())
				return -1;
			return type == BulletType.Unlimited ? 0 : bulletsNormal;
		case BulletType.Piercing:
		case BulletType.PiercingPack:
			return bulletsPiercing;
		case BulletType.Explo:
		case BulletType.ExploPack:
			return bulletsExplo;
		default:
			return 0;
		}
	}

	public static int grenadeAmount {
		get { return grenades; }
		set {
			grenades = value;
			if(onChangeGrenadeAmount != null)
				onChangeGrenadeAmount(value);
		}
	}

	public static int molotovAmount {
		get { return molotovs; }
		set {
			molotovs = value;
			if(onChangeMolotovAmount != null)
				onChangeMolotovAmount(value);
		}
	}

	public static int GetSupportAmount(SupportType type) {
		switch(type) {
		case SupportType.Grenade: return grenades;
		case SupportType.FastReload: return fastReloadAmount;
		case SupportType.Defibrilator: return defibrilatorAmount;
		case SupportType.Molotov: return molotovs;
		case SupportType.Multicoins: return multicoinsAmount;
		default: return 0;
		}
	}

	/// <summary>
	/// Empties an equipped support slot whose supports have run out; a locked second slot reads
	/// None and keeps what it stores.
	/// </summary>
	public static void RecheckSupports() {
		SupportType first = DWEquipmentManager.firstSupportSlot, second = DWEquipmentManager.secondSupportSlot;
		if(first != SupportType.None && GetSupportAmount(first) < 1)
			DWEquipmentManager.EquipFirstSupport(SupportType.None);
		if(second != SupportType.None && GetSupportAmount(second) < 1)
			DWEquipmentManager.EquipSecondSupport(SupportType.None);
		DWEquipmentManager.Save();
	}

	/// <summary>
	/// The outfit in use, which RunData reports as the run's outlook.
	/// </summary>
	public static int UsedItemSet {
		get { return (int)DWEquipmentManager.equippedClothing; }
	}

	// Weapons: level 0 is not owned, 1-3 index GSWeapon.WEAPONS_STATS.

	public static int GetWeaponLevel(WeaponType type) {
		return weaponLevels[(int)type];
	}

	public static int GetWeaponLevelMax(WeaponType type) {
		return DWShopInfo.weaponPriceSkull[type].Length;
	}

	/// <summary>
	/// A timed upgrade waits DWShopInfo.weaponUpgradeTimes for its level; one with no wait, like a
	/// purchase, or an untimed one applies at once and ends any wait.
	/// </summary>
	public static void UpgradeWeapon(WeaponType type, int level, bool timed) {
		int seconds = timed ? DWShopInfo.weaponUpgradeTimes[type][level - 1] : 0;
		if(seconds > 0) {
			weaponUpgradesPending[type] = DateTime.UtcNow.AddSeconds(seconds);
		} else {
			weaponLevels[(int)type] = level;
			weaponUpgradesPending.Remove(type);
		}
	}

	public static bool isWeaponUpdatePending(WeaponType type) {
		return weaponUpgradesPending.ContainsKey(type);
	}

	public static TimeSpan GetWeaponUpdateRemainingTime(WeaponType type) {
		DateTime end;
		weaponUpgradesPending.TryGetValue(type, out end);
		return Remaining(end);
	}

	static TimeSpan Remaining(DateTime end) {
		TimeSpan left = end - DateTime.UtcNow;
		return left > TimeSpan.Zero ? left : TimeSpan.Zero;
	}

	public static void SkipWeaponUpgradeWaitTime(WeaponType type) {
		if(weaponUpgradesPending.Remove(type))
			weaponLevels[(int)type]++;
		Save();
	}

	/// <summary>
	/// Ends every upgrade whose time has passed; save is false where the caller polls each tick
	/// and saves itself.
	/// </summary>
	public static void CheckPendingWeaponUpgrades(bool save = true) {
		foreach(var type in new List<WeaponType>(weaponUpgradesPending.Keys)) {
			if(weaponUpgradesPending[type] <= DateTime.UtcNow) {
				weaponUpgradesPending.Remove(type);
				weaponLevels[(int)type]++;
			}
		}
		if(save)
			Save();
	}

	// Powerups, with the same timed upgrades from DWShopInfo.powerupUpgradeTimes.

	static int PowerupIndex(PowerupType type) {
		return (int)type % 1000;
	}

	public static int GetPowerupLevel(PowerupType type) {
		return powerupLevels[PowerupIndex(type)];
	}

	public static int GetPowerupLevelMax(PowerupType type) {
		return DWShopInfo.powerupPriceSkull[type].Length;
	}

	public static void SetPowerupLevel(PowerupType type, int level, bool timed) {
		int seconds = timed ? DWShopInfo.powerupUpgradeTimes[type][level - 1] : 0;
		int i = PowerupIndex(type);
		if(seconds > 0) {
			powerupUpgradesPending[i] = DateTime.UtcNow.AddSeconds(seconds);
		} else {
			powerupLevels[i] = level;
			powerupUpgradesPending[i] = default(DateTime);
		}
	}

	public static bool isUpdatePending(PowerupType type) {
		return powerupUpgradesPending[PowerupIndex(type)] != default(DateTime);
	}

	public static TimeSpan GetUpdateRemainingTime(PowerupType type) {
		return Remaining(powerupUpgradesPending[PowerupIndex(type)]);
	}

	public static void SkipUpgradeWaitingTime(PowerupType type) {
		int i = PowerupIndex(type);
		if(powerupUpgradesPending[i] != default(DateTime))
			powerupLevels[i]++;
		powerupUpgradesPending[i] = default(DateTime);
		SavePowerupLevels();
	}

	public static void CheckPendingPowerupUpgrades(bool save = true) {
		for(int i = 0; i < powerupUpgradesPending.Length; i++) {
			if(powerupUpgradesPending[i] != default(DateTime) && powerupUpgradesPending[i] <= DateTime.UtcNow) {
				powerupUpgradesPending[i] = default(DateTime);
				powerupLevels[i]++;
			}
		}
		if(save)
			SavePowerupLevels();
	}

	public static DateTime[] GetPendingPowerupUpgrades() {
		return powerupUpgradesPending;
	}

	// Outfits and the special-offer counter

	public static void UnlockOutfit(int outfit) {
		unlockedOutfits[outfit] = true;
		Save();
	}

	public static int GetSpecialCount() {
		return PlayerPrefs.GetInt(SPECIAL_COUNT_KEY, 0);
	}

	public static void SetSpecialCount(int count) {
		PlayerPrefs.SetInt(SPECIAL_COUNT_KEY, count);
		PlayerPrefs.Save();
	}

	public static void IncrementSpecialCount() {
		SetSpecialCount(GetSpecialCount() + 1);
	}

	// Rewards

	/// <summary>
	/// Weapon and Clothing carry the WeaponType or ClothingType index; an owned weapon stays at
	/// its level. Rocket is the grenade, Wave the molotov, Medpack the defibrilator and
	/// NoOverheating the fast reload (PlayerControl's support buttons).
	/// </summary>
	public static void Award(GSReward reward) {
		int amount = reward.amountOrId;
		switch(reward.rewardType) {
		case GSRewardType.Coins: coins += amount; break;
		case GSRewardType.Crystals: diamonds += amount; break;
		case GSRewardType.BulletsRegular: bulletsNormal += amount; break;
		case GSRewardType.BulletsPiercing: bulletsPiercing += amount; break;
		case GSRewardType.BulletsExplo: bulletsExplo += amount; break;
		case GSRewardType.Rocket: grenadeAmount += amount; break;
		case GSRewardType.Wave: molotovAmount += amount; break;
		case GSRewardType.Medpack: defibrilatorAmount += amount; break;
		case GSRewardType.NoOverheating: fastReloadAmount += amount; break;
		case GSRewardType.Weapon: weaponLevels[amount] = Mathf.Max(weaponLevels[amount], 1); break;
		case GSRewardType.Clothing: unlockedOutfits[amount] = true; break;
		case GSRewardType.Energy: DWEnergyManager.AddEnergy(amount, true); break;
		case GSRewardType.NoAds: AdManager.AdsEnabled = false; break;
		case GSRewardType.EndlessEnergy: DWEnergyManager.endlessEnergy = true; break;
		}
		Save();
	}

	/// <summary>
	/// Each RewardType lands where its GSRewardType does; Multicoins has no GSRewardType.
	/// </summary>
	public static void Award(DWReward reward) {
		if(reward.rewardType == RewardType.Multicoins) {
			multicoinsAmount += reward.amount;
			Save();
		} else {
			Award(new GSReward(dwRewardTypes[reward.rewardType], reward.amount));
		}
	}
}
