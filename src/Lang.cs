/// <summary>
/// The game's English texts. Arrays indexed by an enum hold one entry per value up to its END.
/// </summary>
public class Lang {
	/// <summary>
	/// Created once, when Lang is first touched. The texts are public, writable instance fields, so
	/// they are read through this object, and a text replaced on it is seen by every later reader
	/// of instance.
	/// </summary>
	public static readonly Lang instance = new Lang();

	// [BulletType]
	public string[] ammoNames = { "Standard Ammo", "Piercing Ammo", "Explosive Ammo", "Standard Ammo Pack", "Piercing Ammo Pack", "Explosive Ammo Pack", "Unlimited Ammo" };
	/// <summary>
	/// Kept entry for entry with ammoNames, seven each, so a description sits at the same index as
	/// its name; a new BulletType needs a line in both arrays.
	/// </summary>
	public string[] ammoDescriptions = {
		"Plain bullets for every weapon.",
		"Bullets that go through several zombies.",
		"Bullets that blow up and hurt every zombie near the hit.",
		"A big pack of standard bullets.",
		"A big pack of piercing bullets.",
		"A big pack of explosive bullets.",
		"Standard bullets that never run out."
	};

	// [SupportType]; 4 is END, Multicoins is 5.
	public string[] supportNames = { "Grenade", "Fast Reload", "Defibrillator", "Molotov", "", "Multicoins" };
	/// <summary>
	/// The blank fifth entry holds index 4, END, so that Multicoins lands at index 5 here as in
	/// supportNames; removing it would shift Multicoins onto END's slot and leave index 5 out of
	/// range.
	/// </summary>
	public string[] supportDescriptions = {
		"Throw it to blast the zombies around where it lands.",
		"Cools your weapon at once, so you can keep firing.",
		"Brings you back to life once when you fall.",
		"Sets the road on fire in front of you.",
		"",
		"Multiplies the coins you pick up in a run."
	};

	// [WeaponType]
	public string[] weaponNames = {
		"Radiator Blaster", "Laser", "Dual Laser", "Multi-Ray Laser",
		"Shield Blaster", "Blaster", "Mosquito", "Anvil", "Prawn",
		"Blade Ring", "Pipe Rhino", "Tri-Laser", "Bull", "Hori Plate Glory",
		"Root", "Shield Edge", "Power Edge", "Pipe Net", "Heavy Snail",
		"Hornet", "Bison"
	};

	// [ClothingType]
	public string[] clothingNames = {
		"Prime Soldier", "Savage Scouter", "Storm Commander", "Eternal Explorer", "Myriad Fighter",
		"Spheric Buster", "Elysium Guardian", "Eon Superior", "Leviathan Sergeant", "Aurora Captain",
		"Maelstrom Major", "Cytherian Hunter", "Sampo General"
	};

	// [GSTreasureChestType]
	public string[] chestDescriptions = {
		"A chest with a common reward.",
		"A chest with a rare reward.",
		"A chest with a unique reward."
	};

	// In DWPurchaseManager's order: crystals 1-6, coins 1-6, no ads, endless energy.
	public string[] inApp_names = {
		"Handful of Skulls", "Bag of Skulls", "Sack of Skulls", "Chest of Skulls", "Vault of Skulls", "Mountain of Skulls",
		"Handful of Coins", "Bag of Coins", "Sack of Coins", "Chest of Coins", "Vault of Coins", "Mountain of Coins",
		"No Ads", "Endless Energy"
	};
	/// <summary>
	/// Parallel to inApp_names, fourteen each: index 0 is the smallest skull pack, 6 the smallest
	/// coin pack, 12 No Ads and 13 Endless Energy.
	/// </summary>
	public string[] inApp_descriptions = {
		"10,000 skulls.", "50,000 skulls.", "150,000 skulls.", "500,000 skulls.", "1,000,000 skulls.", "3,000,000 skulls.",
		"100,000 coins.", "250,000 coins.", "500,000 coins.", "1,000,000 coins.", "5,000,000 coins.", "10,000,000 coins.",
		"Removes all ads from the game.", "Play as often as you like without waiting for energy."
	};

	// [GSRewardType]; {0} is amountOrId.
	public string[] rewardNames = {
		"Coins", "Skulls", "Standard Bullets", "Piercing Bullets", "Explosive Bullets", "Grenade", "Molotov",
		"Defibrillator", "Fast Reload", "Weapon", "Outfit", "Energy", "No Ads", "Endless Energy"
	};
	/// <summary>
	/// Weapon and Outfit show a fixed x1 because for them amountOrId is a type index, not a count
	/// (see PlayerInfo.Award); No Ads and Endless Energy show no amount. So Coins with 500 gives
	/// "500", and Piercing Bullets with 20 gives "x20".
	/// </summary>
	public string[] rewardAmountFormat = { "{0}", "{0}", "x{0}", "x{0}", "x{0}", "x{0}", "x{0}", "x{0}", "x{0}", "x1", "x1", "{0}", "", "" };

	// [GSRewardType]
	public string[] lootText = {
		"coins", "skulls", "standard bullets", "piercing bullets", "explosive bullets", "a grenade", "a molotov",
		"a defibrillator", "a fast reload", "a weapon", "an outfit", "energy", "no ads", "endless energy"
	};

	// 0 is the energy label, then [LevelRewardType] from 1.
	public string[] levelRewards = { "Energy", "Coins", "Skulls", "Grenades", "Fast Reloads", "Defibrillators", "Standard Bullets", "Piercing Bullets", "Explosive Bullets" };

	// Indexed as DWMission.GetDescriptionIndexByType: TimeMin, TimeBelow, Kills, KillsTotalChapter, CoinsTotalChapter,
	// Coins, Distance, DistanceTotalChapter. {0} is the target, then the progress.
	public string[] missionDescriptions = {
		"Survive for {0} seconds",
		"Finish the stage in under {0} seconds",
		"Kill {0} zombies in one run",
		"Kill {0} zombies in this stage",
		"Collect {0} coins in this stage",
		"Collect {0} coins in one run",
		"Run {0} m in one run",
		"Run {0} m in this stage"
	};
	/// <summary>
	/// Same eight positions as missionDescriptions, each adding the unit to a progress value: 37 at
	/// index 2 gives "37 kills", and 12 at index 0 gives "12 s".
	/// </summary>
	public string[] missionProgressTexts = { "{0} s", "{0} s", "{0} kills", "{0} kills", "{0} coins", "{0} coins", "{0} m", "{0} m" };

	// One per ComboManager.comboLevels entry.
	public string[] comboTitles = { "Killing Spree", "Rampage", "Massacre", "Unstoppable", "Legendary" };
	/// <summary>
	/// Pairs with comboTitles by position, so Rampage goes with 50 in a row; both hold five
	/// entries.
	/// </summary>
	public string[] comboDescriptions = { "25 zombies in a row!", "50 zombies in a row!", "75 zombies in a row!", "100 zombies in a row!", "125 zombies in a row!" };

	public string[] tips = {
		"Kill zombies in a row to build a combo and earn skulls.",
		"Piercing bullets go through several zombies at once.",
		"Explosive bullets hurt every zombie near the hit.",
		"Stop firing for a moment to let your weapon cool down.",
		"Upgrade your weapons in the shop to deal more damage.",
		"Reach the safe zone of a stage to unlock the next one.",
		"Finish missions for extra rewards."
	};

	// [PowerupType] and [PowerupType - 1000]: the longer range ends at massAttack.
	public string[] powerupNames = { "Invulnerability", "Superpower", "Wealth", "Mass Attack" };
	/// <summary>
	/// Four entries. Via PlayerInfo.PowerupIndex, type % 1000, the shop's 0-2 and the older
	/// 1000-1002 share the first three, so 1002 and 2 both read Wealth, while 1003 reaches Mass
	/// Attack.
	/// </summary>
	public string[] powerupDescriptions = {
		"Nothing can hurt you while it lasts.",
		"Your special powers hit harder while it lasts.",
		"You collect more coins while it lasts.",
		"Every zombie on screen is hit at once."
	};

	/// <summary>
	/// Through unlockStagePrice each text takes one value at {0} in string.Format style:
	/// required_level with 12 gives "Requires level 12", and timeXs with 45 gives "Time: 45s".
	/// </summary>
	public string required_level = "Requires level {0}";
	public string xBullets = "x{0} bullets";
	public string ownedAmount = "Owned: {0}";
	/// <summary>
	/// Differs from ownedAmount only by the unit, for ammo counts: 300 gives "Owned: 300 bullets".
	/// </summary>
	public string ownedBullets = "Owned: {0} bullets";
	public string timeXs = "Time: {0}s";
	public string levelInfoFormatString = "Level {0}";
	public string unlockStagePrice = "Unlock for {0}";

	/// <summary>
	/// From here on the texts have no placeholders and are shown as they stand.
	/// </summary>
	public string ammo = "Ammo";
	public string areYouSure = "Are you sure?";
	public string buy = "Buy";
	public string cant_play_level_too_low = "Your level is too low to play this stage.";
	public string cant_play_no_ammo = "You have no ammo for your weapons. Buy some in the shop.";
	public string equip_text = "Equip";
	public string graphicsHigh = "High";
	public string graphicsMedium = "Medium";
	public string graphicsLow = "Low";
	public string infinite_ammo_amount = "Unlimited";
	public string level_too_low = "Level too low";
	public string no = "No";
	public string noConnection = "No connection";
	public string no_ammo_txt = "No ammo";
	public string nosupports = "No supports";
	public string nosupports_msg = "You have no supports. Buy some in the shop.";
	/// <summary>
	/// Title and message pairs, in the shape Notifications.CreateSingleNotification takes them;
	/// each title is followed by its message.
	/// </summary>
	public string notification_energy_title = "Energy is full";
	public string notification_energy_message = "Your energy is full again. Time to run!";
	public string weapon_upgrade_notif_title = "Weapon upgraded";
	public string weapon_upgrade_notif_message = "Your weapon upgrade is finished.";
	public string powerup_upgrade_notif_title = "Powerup upgraded";
	public string powerup_upgrade_notif_message = "Your powerup upgrade is finished.";
	public string off = "Off";
	public string ok = "OK";
	public string on = "On";
	public string primarySupport = "Primary Support";
	public string secondarySupport = "Secondary Support";
	/// <summary>
	/// Short title text, with its longer message in primaryWepCantBeNone_msg, the same split as
	/// nosupports and nosupports_msg.
	/// </summary>
	public string primaryWepCantBeNone = "Primary weapon";
	public string primaryWepCantBeNone_msg = "Your primary weapon slot can't be empty.";
	public string primary_text = "Primary";
	public string secondary_text = "Secondary";
	/// <summary>
	/// The quit popup's question; its title is quitPopupTitle on the next line.
	/// </summary>
	public string quitConfirmQuestion = "Do you really want to quit?";
	public string quitPopupTitle = "Quit";
	public string reach_safe_zone_previous = "Reach the safe zone of the previous stage";
	public string skip = "Skip";
	public string unequip_button = "Unequip";
	public string upgrade = "Upgrade";
	/// <summary>
	/// Same words as equip_text, but a separate field, so this text can be changed without touching
	/// equip_text.
	/// </summary>
	public string which_slot_popup_title = "Equip";
	public string which_slot_popup_question = "Which slot?";
	public string yes = "Yes";
}
