/*
 * Holds a fixed stat table for every outfit and turns it into gameplay numbers and perk labels.
 * Setup copies the outfit chosen in DWEquipmentManager and looks up its ClothingParams, which
 * other code then reads through the stats field; until Setup runs, stats is null. GetPerksList
 * builds display perks by comparing each stat with its neutral value. GetClothingParams is the one
 * lookup both paths use, and it throws for a type missing from the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-outfit modifiers: the multipliers treat 1 as neutral, while armor, armorRegen and
/// healthRegen are flat amounts with 0 as neutral.
/// </summary>
public class ClothingParams
{
	public float experienceMultiplier;
	
	public float energyRechargeMultiplier;

	public float powerupSpawnChanceMultiplier;
	
	public bool infiniteAmmo;
	
	public float crystalsMultiplier;

	public float armor;

	public float armorRegen;
	
	public float healthRegen;
	
	public float firerateMultiplier;

    public bool nooverheating;

    public float calmingRateMultiplier;

    public float damageMultiplier;

	/// <summary>
	/// Arguments come in the same order as the columns of the CLOTHING_STATS rows, so a new row
	/// must list its values in exactly this order.
	/// </summary>
	public ClothingParams(float experience,	float energy, float powerup, bool infinite, float crystals, float armor, float armorRegen, float healthRegen, float firerate, bool nooverheating, float calming, float damage)
	{
		this.experienceMultiplier = experience;
		
		this.energyRechargeMultiplier = energy;

		this.powerupSpawnChanceMultiplier = powerup;
		
		this.infiniteAmmo = infinite;
		
		this.crystalsMultiplier = crystals;
		
        this.armor = armor;
		
		this.armorRegen = armorRegen;
		
		this.healthRegen = healthRegen;
		
		this.firerateMultiplier = firerate;
        
        this.nooverheating = nooverheating;

        this.calmingRateMultiplier = calming;

        this.damageMultiplier = damage;
	}
}

public class GSClothing : MonoBehaviour 
{
	public ClothingType equippedClothing;
	
    public ClothingParams stats;

    /// <summary>
    /// The reference is read-only, but the ClothingParams objects inside are shared and mutable, so
    /// writing to a looked-up instance changes that outfit for every later caller. Every
    /// ClothingType that can be equipped needs a row, or GetClothingParams throws.
    /// </summary>
    public static readonly Dictionary<ClothingType, ClothingParams> CLOTHING_STATS = new Dictionary<ClothingType, ClothingParams>()
    {       
    	//type,			xp,		energRegen,		powerup,	infinAmmo,	crysts,	armor,	armorReg,	healReg,	firerate,	noOver,	vent, damage
        { ClothingType.PrimeSoldier,	new ClothingParams(1,	1,		1,		false,		1,		0,		2,		0,			1,			false,		1,		1)	},
        { ClothingType.SavageScouter,	new ClothingParams(2,	0.5f,	1,		false,		1,		100,	5,		0,			1,			false,		1,		1)	},
        { ClothingType.StormCommander,	new ClothingParams(2,	1,		2,		false,		1,		100,	5,		0,			1,			false,		1,		1)	},
        { ClothingType.EternalExplorer,	new ClothingParams(1,	0.5f,	1,		false,		1,		100,	5,		0,			1,			false,		2,		1)	},
        { ClothingType.MyriadFighter,	new ClothingParams(2,	1,		1,		false,		1,		100,	5,		0,			1.5f,		false,		1,		1)	},
        { ClothingType.SphericBuster,	new ClothingParams(2,	0.5f,	1,		false,		1,		200,	10,		0,			1,			false,		2,		1)	},
        { ClothingType.ElysiumGuardian,	new ClothingParams(2,	0.5f,	2,		false,		1,		200,	10,		0,			1.5f,		false,		1,		1)	},
        { ClothingType.EonSuperior,		new ClothingParams(2,	0.5f,	2,		false,		1,		200,	10,		0,			1.5f,		false,		2,		1)	},
        { ClothingType.LeviathanSergeant,new ClothingParams(2,	0.5f,	2,		false,		1,		200,	10,		20,			1.5f,		false,		2,		1)	},
        { ClothingType.AuroraCaptain,	new ClothingParams(2,	0.5f,	2,		true,		1,		500,	25,		20,			1.5f,		false,		2,		1)	},
        { ClothingType.MaelstromMajor,	new ClothingParams(2,	0.5f,	2,		true,		1,		500,	25,		20,			1.5f,		true,		1,		1)	},
        { ClothingType.CytherianHunter,	new ClothingParams(2,	0.5f,	2,		true,		2,		500,	25,		20,			1.5f,		true,		1,		1)	},
        { ClothingType.SampoGeneral,	new ClothingParams(2,	0.5f,	2,		true,		1,		500,	25,		20,			1.5f,		true,		1,		2)	}
    };
	
	public void Setup()
	{		
        // Must run before anything reads stats, because stats stays null until the lookup below.
        equippedClothing = DWEquipmentManager.equippedClothing;
		SetClothingStats();
	}
	
	private void SetClothingStats()
	{		
		this.stats = GetClothingParams(this.equippedClothing);
	}
	
	/// <summary>
	/// Each test follows the direction of its stat: energyRechargeMultiplier counts as a perk when
	/// below 1, and the others when above neutral. For SavageScouter (xp 2, energy 0.5, armor 100)
	/// the list is Experience, Energy, LightShield, in that order.
	/// </summary>
	public static List<ClothingPerks> GetPerksList(ClothingType clothingType)
	{
		ClothingParams cp = GetClothingParams(clothingType);
		List<ClothingPerks> perks = new List<ClothingPerks>();
		
		if (cp.experienceMultiplier > 1)
			perks.Add(ClothingPerks.Experience);
		
		if (cp.energyRechargeMultiplier < 1)
			perks.Add(ClothingPerks.Energy);
		
		if (cp.firerateMultiplier > 1)
			perks.Add(ClothingPerks.Firarate);
		
		if (cp.calmingRateMultiplier > 1)
			perks.Add(ClothingPerks.Cooler);
		
		if (cp.powerupSpawnChanceMultiplier > 1)
			perks.Add(ClothingPerks.Powerups);
		
		if (cp.healthRegen > 0)
			perks.Add(ClothingPerks.Regeneration);
		
		if (cp.infiniteAmmo)
			perks.Add(ClothingPerks.InfiniteAmmo);
		
		if (cp.nooverheating)
            perks.Add(ClothingPerks.NoOverheating);
		
		if (cp.crystalsMultiplier > 1)
			perks.Add(ClothingPerks.Crystals);

        if (cp.damageMultiplier > 1)
            perks.Add(ClothingPerks.Damage);
		
		// Shield perks need the exact armor values 100, 200 or 500, so an outfit with 0 or any
		// other amount gets no shield perk.
		if (cp.armor == 100)
			perks.Add(ClothingPerks.LightShield);
		
		if (cp.armor == 200)
			perks.Add(ClothingPerks.MediumShield);
		
		if (cp.armor == 500)
			perks.Add(ClothingPerks.HeavyShield);
		
		return perks;
	}
	
	/// <summary>
	/// Indexes unlockedOutfits by the enum's integer value, so that array needs an entry for every
	/// ClothingType value.
	/// </summary>
	public static bool IsOwned(ClothingType clothingType)
	{		
		return PlayerInfo.unlockedOutfits[(int) clothingType];
	}
	
	/// <summary>
	/// Throws ArgumentException instead of returning null when the type is missing from
	/// CLOTHING_STATS.
	/// </summary>
	public static ClothingParams GetClothingParams(ClothingType clothingType)
	{
		ClothingParams cp;
		if (CLOTHING_STATS.TryGetValue(clothingType, out cp))
			return cp;
		else
			throw new ArgumentException("There is no params for clothing type:\t" + clothingType);
	}
}
