/*
 * Maps each chest type to a weighted draw of fixed rewards, and GetRandomReward picks one reward
 * from the chest's table. Each table holds seven rewards whose weights add to 100, so a weight
 * reads as a share of 100: a Common chest gives the DualLaser 2 times in 100.
 */
using System.Collections.Generic;

/// <summary>
/// What each chest may hold, with the weight of each reward in the draw; the bigger chests hold
/// more, and more often a weapon or an outfit.
/// </summary>
public static class GSTreasureChestManager
{
	/// <summary>
	/// Weapon and Clothing entries carry the enum index as amountOrId, not an amount. GSReward does
	/// not override equality, so each key is a distinct object, and rewards that look alike would
	/// still be separate entries.
	/// </summary>
	static readonly Dictionary<GSTreasureChestType, RandomRoulette<GSReward>> contents = new Dictionary<GSTreasureChestType, RandomRoulette<GSReward>>()
	{
		{ GSTreasureChestType.Common, new RandomRoulette<GSReward>(new Dictionary<GSReward, int>() {
			{ new GSReward(GSRewardType.Coins, 2000), 30 },
			{ new GSReward(GSRewardType.BulletsRegular, 1000), 25 },
			{ new GSReward(GSRewardType.BulletsPiercing, 300), 15 },
			{ new GSReward(GSRewardType.Rocket, 3), 10 },
			{ new GSReward(GSRewardType.Wave, 3), 10 },
			{ new GSReward(GSRewardType.Medpack, 2), 8 },
			{ new GSReward(GSRewardType.Weapon, (int)WeaponType.DualLaser), 2 },
		}) },
		{ GSTreasureChestType.Rare, new RandomRoulette<GSReward>(new Dictionary<GSReward, int>() {
			{ new GSReward(GSRewardType.Coins, 25000), 25 },
			{ new GSReward(GSRewardType.BulletsPiercing, 5000), 20 },
			{ new GSReward(GSRewardType.BulletsExplo, 2000), 15 },
			{ new GSReward(GSRewardType.NoOverheating, 10), 10 },
			{ new GSReward(GSRewardType.Energy, 10), 10 },
			{ new GSReward(GSRewardType.Weapon, (int)WeaponType.Blaster), 10 },
			{ new GSReward(GSRewardType.Clothing, (int)ClothingType.SavageScouter), 10 },
		}) },
		{ GSTreasureChestType.Unique, new RandomRoulette<GSReward>(new Dictionary<GSReward, int>() {
			{ new GSReward(GSRewardType.Coins, 300000), 20 },
			{ new GSReward(GSRewardType.BulletsExplo, 30000), 15 },
			{ new GSReward(GSRewardType.Crystals, 5000), 15 },
			{ new GSReward(GSRewardType.Weapon, (int)WeaponType.PipeRhino), 15 },
			{ new GSReward(GSRewardType.Weapon, (int)WeaponType.HeavySnail), 10 },
			{ new GSReward(GSRewardType.Clothing, (int)ClothingType.EonSuperior), 15 },
			{ new GSReward(GSRewardType.Clothing, (int)ClothingType.MaelstromMajor), 10 },
		}) },
	};

	/// <summary>
	/// A chest type missing from the table makes the dictionary indexer throw KeyNotFoundException;
	/// only Common, Rare and Unique are present.
	/// </summary>
	public static GSReward GetRandomReward(GSTreasureChestType type) {
		return contents[type].GetRandomItem();
	}
}
