/*
 * Static price, level and timing tables for the shop, keyed by the weapon, clothing, support,
 * bullet, powerup and chest enums. Nothing here computes or checks anything: callers index the
 * dictionaries directly, so reading a key missing from a table through the indexer throws
 * KeyNotFoundException. Within each category, every table lists the same keys, so a caller can
 * read price, level and time for one item from several tables. Most skull prices are the coin
 * price divided by a fixed factor (20 for weapons and powerups, 50 for support and bullets), which
 * keeps the two currencies in step. The readonly modifier only fixes each dictionary reference;
 * entries and arrays can still be changed at runtime.
 */
using System.Collections.Generic;

public static class DWShopInfo
{
    /// <summary>
    /// Skulls charged per second skipped. For example, 300 seconds × 1/30 = 10 skulls and 45
    /// seconds give 1.5, so any rounding to whole skulls is left to the caller.
    /// </summary>
    public const float skipPriceSkullsPerSecond = 1f / 30f;

    //weapons
    public static readonly Dictionary<WeaponType, int[]> weaponPriceNormal = new Dictionary<WeaponType, int[]>()
    {
        { WeaponType.RadiatorBlaster, new int[] {0, 1400}},
        { WeaponType.Laser, new int[] {3200, 2600 }},
        { WeaponType.DualLaser, new int[] {5200, 3400}},
        { WeaponType.MultiRayLaser, new int[] {7000, 4500}},
        { WeaponType.ShieldBlaster, new int[] {10000, 8000}},
        { WeaponType.Blaster, new int[] {15000, 12000}},
        { WeaponType.Mosquito, new int[] {22000, 19000}},
        { WeaponType.Anvil, new int[] {35000, 22000}},
        { WeaponType.Prawn, new int[] {50000, 27000}},
        { WeaponType.BladeRing, new int[] {72000, 40000}},
        { WeaponType.PipeRhino, new int[] {100000, 41000}},
        { WeaponType.TriLaser, new int[] {140000, 28000}},
        { WeaponType.Bull, new int[] {200000, 55000}},
        { WeaponType.HoriPlateGlory, new int[] {260000, 60000}},
        { WeaponType.Root, new int[] {330000, 80000}},
        { WeaponType.ShieldEdge, new int[] {480000, 110000}},
        { WeaponType.PowerEdge, new int[] {600000, 160000}},
        { WeaponType.PipeNet, new int[] {880000, 320000}},
        { WeaponType.HeavySnail, new int[] {1200000, 480000}},
        { WeaponType.Hornet, new int[] {2000000, 485000}},
        { WeaponType.Bison, new int[] {3150000, 375000}}
    };

    /// <summary>
    /// Weapon coin arrays in weaponPriceNormal have two entries, while these have three. For every
    /// weapon listed, the first two entries here are the coin entries divided by 20 (Laser: 3200/20
    /// = 160, 2600/20 = 130), and the third entry has no coin counterpart.
    /// </summary>
    public static readonly Dictionary<WeaponType, int[]> weaponPriceSkull = new Dictionary<WeaponType, int[]>()
    {
        { WeaponType.RadiatorBlaster, new int[] {0, 70, 120}},
        { WeaponType.Laser, new int[] {160, 130, 200}},
        { WeaponType.DualLaser, new int[] {260, 170, 270}},
        { WeaponType.MultiRayLaser, new int[] {350, 225, 325}},
        { WeaponType.ShieldBlaster, new int[] {500, 400, 700}},
        { WeaponType.Blaster, new int[] {750, 600, 950}},
        { WeaponType.Mosquito, new int[] {1100, 950, 1600}},
        { WeaponType.Anvil, new int[] {1750, 1100, 1650}},
        { WeaponType.Prawn, new int[] {2500, 1350, 2650}},
        { WeaponType.BladeRing, new int[] {3600, 2000, 2400}},
        { WeaponType.PipeRhino, new int[] {5000, 2050, 2450}},
        { WeaponType.TriLaser, new int[] {7000, 1400, 2500}},
        { WeaponType.Bull, new int[] {10000, 2750, 2500}},
        { WeaponType.HoriPlateGlory, new int[] {13000, 3000, 3250}},
        { WeaponType.Root, new int[] {16500, 4000, 3750}},
        { WeaponType.ShieldEdge, new int[] {24000, 5500, 6250}},
        { WeaponType.PowerEdge, new int[] {30000, 8000, 9000}},
        { WeaponType.PipeNet, new int[] {44000, 16000, 17000}},
        { WeaponType.HeavySnail, new int[] {60000, 24000, 28500}},
        { WeaponType.Hornet, new int[] {100000, 24250, 22500}},
        { WeaponType.Bison, new int[] {157500, 18750, 15000}}
    };

    /// <summary>
    /// Required level rises strictly with table order, from 0 for RadiatorBlaster to 55 for Bison.
    /// RadiatorBlaster is also the only weapon whose first price is 0 in both price tables.
    /// </summary>
    public static readonly Dictionary<WeaponType, int> weaponRequiredLevel = new Dictionary<WeaponType, int>()
    {
        { WeaponType.RadiatorBlaster, 0},
        { WeaponType.Laser, 2},
        { WeaponType.DualLaser, 5},
        { WeaponType.MultiRayLaser, 7},
        { WeaponType.ShieldBlaster, 9},
        { WeaponType.Blaster, 12},
        { WeaponType.Mosquito, 13},
        { WeaponType.Anvil, 15},
        { WeaponType.Prawn, 18},
        { WeaponType.BladeRing, 20},
        { WeaponType.PipeRhino, 22},
        { WeaponType.TriLaser, 23},
        { WeaponType.Bull, 25},
        { WeaponType.HoriPlateGlory, 27},
        { WeaponType.Root, 30},
        { WeaponType.ShieldEdge, 33},
        { WeaponType.PowerEdge, 35},
        { WeaponType.PipeNet, 40},
        { WeaponType.HeavySnail, 45},
        { WeaponType.Hornet, 50},
        { WeaponType.Bison, 55}
    };

    /// <summary>
    /// The first entry is 0 for every weapon, and each array has the same length as the weapon's
    /// weaponPriceSkull array. At the skipPriceSkullsPerSecond rate, a value of 60 (Laser's third
    /// entry) corresponds to 60/30 = 2 skulls.
    /// </summary>
    public static readonly Dictionary<WeaponType, int[]> weaponUpgradeTimes = new Dictionary<WeaponType, int[]>()
    {
        { WeaponType.RadiatorBlaster, new int[] {0, 300, 10}},
        { WeaponType.Laser, new int[] {0, 30, 60}},
        { WeaponType.DualLaser, new int[] {0, 120, 180}},
        { WeaponType.MultiRayLaser, new int[] {0, 240, 360}},
        { WeaponType.ShieldBlaster, new int[] {0, 540, 600}},
        { WeaponType.Blaster, new int[] {0, 900, 1200}},
        { WeaponType.Mosquito, new int[] {0, 1500, 1800}},
        { WeaponType.Anvil, new int[] {0, 1800, 2100}},
        { WeaponType.Prawn, new int[] {0, 2700, 3180}},
        { WeaponType.BladeRing, new int[] {0, 3600, 4200}},
        { WeaponType.PipeRhino, new int[] {0, 4680, 5400}},
        { WeaponType.TriLaser, new int[] {0, 4200, 4500}},
        { WeaponType.Bull, new int[] {0, 6600, 7200}},
        { WeaponType.HoriPlateGlory, new int[] {0, 7500, 8400}},
        { WeaponType.Root, new int[] {0, 10200, 11400}},
        { WeaponType.ShieldEdge, new int[] {0, 14400, 15000}},
        { WeaponType.PowerEdge, new int[] {0, 18600, 19800}},
        { WeaponType.PipeNet, new int[] {0, 32400, 34200}},
        { WeaponType.HeavySnail, new int[] {0, 43200, 48600}},
        { WeaponType.Hornet, new int[] {0, 54000, 57600}},
        { WeaponType.Bison, new int[] {0, 57600, 59400}}
    };

    //clothing
    public static readonly Dictionary<ClothingType, int> clothingPriceSkull = new Dictionary<ClothingType, int>()
    {
        { ClothingType.PrimeSoldier, 0},
        { ClothingType.SavageScouter, 500},
        { ClothingType.StormCommander, 1000},
        { ClothingType.EternalExplorer, 1500},
        { ClothingType.MyriadFighter, 2000},
        { ClothingType.SphericBuster, 4000},
        { ClothingType.ElysiumGuardian, 7000},
        { ClothingType.EonSuperior, 12000},
        { ClothingType.LeviathanSergeant, 20000},
        { ClothingType.AuroraCaptain, 30000},
        { ClothingType.MaelstromMajor, 60000},
        { ClothingType.CytherianHunter, 100000},
        { ClothingType.SampoGeneral, 150000},
    };

    //support
    public static readonly Dictionary<SupportType, int> supportPriceNormal = new Dictionary<SupportType, int>()
    {
        { SupportType.Grenade, 5000 },
        { SupportType.FastReload, 10000 },
        { SupportType.Multicoins, 1000 },
        { SupportType.Defibrilator, 1500 },
        { SupportType.Molotov, 500 },
    };
    /// <summary>
    /// Each skull price is the supportPriceNormal coin price divided by 50, for example Grenade
    /// 5000/50 = 100 and Molotov 500/50 = 10.
    /// </summary>
    public static readonly Dictionary<SupportType, int> supportPriceSkull = new Dictionary<SupportType, int>()
    {
        { SupportType.Grenade, 100 },
        { SupportType.FastReload, 200 },
        { SupportType.Multicoins, 20 },
        { SupportType.Defibrilator, 30 },
        { SupportType.Molotov, 10 },
    };
    /// <summary>
    /// Levels do not follow price order: Molotov needs level 10, but Multicoins at 1000 coins needs
    /// 20, the same as FastReload at 10000.
    /// </summary>
    public static readonly Dictionary<SupportType, int> supportRequiredLevel = new Dictionary<SupportType, int>()
    {
        { SupportType.Grenade, 25 },
        { SupportType.FastReload, 20 },
        { SupportType.Multicoins, 20 },
        { SupportType.Defibrilator, 15 },
        { SupportType.Molotov, 10 },
    };

    //Bullets
    public static readonly Dictionary<BulletType, int> bulletPriceNormal = new Dictionary<BulletType, int>()
    {
        { BulletType.Basic, 50 },
        { BulletType.Explo, 500 },
        { BulletType.Piercing, 200 },
        { BulletType.BasicPack, 5000 },
        { BulletType.ExploPack, 50000 },
        { BulletType.PiercingPack, 20000 },
        { BulletType.Unlimited, 20000 }
    };

    //amount given per purchased unit
    public static readonly Dictionary<BulletType, int> bulletAmountInPack = new Dictionary<BulletType, int>()
    {
        { BulletType.Basic, 100 },
        { BulletType.Explo, 100 },
        { BulletType.Piercing, 100 },
        { BulletType.BasicPack, 10000 },
        { BulletType.ExploPack, 10000 },
        { BulletType.PiercingPack, 10000 },
        { BulletType.Unlimited, 1 }
    };

    /// <summary>
    /// Skull prices are the bulletPriceNormal coin prices divided by 50 (Basic 50/50 = 1, ExploPack
    /// 50000/50 = 1000). Per bullet, a pack costs the same as single units: BasicPack is 5000 coins
    /// / 10000 = 0.5 each and Basic is 50 / 100 = 0.5 each. Explo and Piercing work out to 5 and 2
    /// per bullet in both forms.
    /// </summary>
    public static readonly Dictionary<BulletType, int> bulletPriceSkull = new Dictionary<BulletType, int>()
    {
        { BulletType.Basic, 1 },
        { BulletType.Explo, 10 },
        { BulletType.Piercing, 4 },
        { BulletType.BasicPack, 100 },
        { BulletType.ExploPack, 1000 },
        { BulletType.PiercingPack, 400 },
        { BulletType.Unlimited, 400 }
    };

    /// <summary>
    /// Each pack shares its single type's level (Explo and ExploPack 15, Piercing and PiercingPack
    /// 5), so a level check gives the same answer for either form. Unlimited needs 10.
    /// </summary>
    public static readonly Dictionary<BulletType, int> bulletRequiredLevel = new Dictionary<BulletType, int>()
    {
        { BulletType.Basic, 0},
        { BulletType.Explo, 15},
        { BulletType.Piercing, 5},
        { BulletType.BasicPack, 0},
        { BulletType.ExploPack, 15},
        { BulletType.PiercingPack, 5},
        { BulletType.Unlimited, 10}
    };


    //powerups
    public static readonly Dictionary<PowerupType, int> powerupPriceNormal = new Dictionary<PowerupType, int>()
    {
        { PowerupType.Invulnerability, 50000 },
        { PowerupType.Superpower, 100000 },
        { PowerupType.Wealth, 100000 }
    };

    /// <summary>
    /// There are three skull prices per powerup, rising along the array. The first entry is the
    /// powerupPriceNormal coin price divided by 20 (Invulnerability 50000/20 = 2500); the later
    /// entries have no coin counterpart.
    /// </summary>
    public static readonly Dictionary<PowerupType, int[]> powerupPriceSkull = new Dictionary<PowerupType, int[]>()
    {
        { PowerupType.Invulnerability, new int[] {2500, 5000, 7500} },
        { PowerupType.Superpower, new int[] {5000, 10000, 15000} },
        { PowerupType.Wealth, new int[] {5000, 12500, 20000} }
    };

    /// <summary>
    /// Level order differs from coin order: Wealth opens at 10, before Invulnerability at 15, even
    /// though Wealth costs twice as many coins.
    /// </summary>
    public static readonly Dictionary<PowerupType, int> powerupRequiredLevel = new Dictionary<PowerupType, int>()
    {
        { PowerupType.Invulnerability, 15 },
        { PowerupType.Superpower, 20 },
        { PowerupType.Wealth, 10 }
    };

    /// <summary>
    /// All three powerups share the same {0, 360, 3600} times, and each array has the same length
    /// as its powerupPriceSkull entry.
    /// </summary>
    public static readonly Dictionary<PowerupType, int[]> powerupUpgradeTimes = new Dictionary<PowerupType, int[]>()
    {
        { PowerupType.Invulnerability, new int[] {0, 360, 3600} },
        { PowerupType.Superpower, new int[] {0, 360, 3600} },
        { PowerupType.Wealth, new int[] {0, 360, 3600} }
    };

    //chests in treasure chest lab
    public static readonly Dictionary<GSTreasureChestType, int> treasureChestPriceCrystals = new Dictionary<GSTreasureChestType, int>()
    {
        { GSTreasureChestType.Common, 100 },
        { GSTreasureChestType.Rare, 1000 },
        { GSTreasureChestType.Unique, 10000 }
    };
}
