/*
 * Maps reward, ammo, support, powerup, weapon and clothing types to sprites assigned in the
 * inspector, reached through a static instance set in Awake. The reward and enum lookups are
 * switches that fall back to a coin, regular-bullet, rock or invulnerability sprite for types they
 * do not single out. Weapon, clothing and perk sprites come from arrays indexed by the enum's
 * integer value.
 */
using UnityEngine;

public class DWIconManager : MonoBehaviour
{
	/// <summary>
	/// Holds the last instance to run Awake, and is null until one has.
	/// </summary>
	public static DWIconManager instance;

	//coins
	public Sprite coinIcon;
	public Sprite coinGraphic;
	public Sprite coinPictogram;

	//crystals
	public Sprite crystalIcon;
	public Sprite crystalGraphic;
	public Sprite crystalPictogram;

	//bullets
	public Sprite bulletsRegularIcon;
	public Sprite bulletsRegularGraphic;
	public Sprite bulletsRegularPictogram;

	public Sprite bulletsPiercingIcon;
	public Sprite bulletsPiercingGraphic;
	public Sprite bulletsPiercingPictogram;

	public Sprite bulletsExploIcon;
	public Sprite bulletsExploGraphic;
	public Sprite bulletsExploPictogram;

	public Sprite bulletsPackRegularGraphic;
	public Sprite bulletsPackPiercingGraphic;
	public Sprite bulletsPackExploGraphic;

    public Sprite bulletsUnlimitedGraphic;

	//supports
	public Sprite rockIcon;
	public Sprite rockGraphic;
	
	public Sprite waveIcon;
	public Sprite waveGraphic;
	
	public Sprite nooverheatingIcon;
	public Sprite nooverheatingGraphic;

	public Sprite medpackIcon;
	public Sprite medpackGraphic;

	//powerups
	public Sprite invulnerabilityGraphic;
	public Sprite superpowerGraphic;
	public Sprite wealthGraphic;

	//clothings
	public Sprite[] clothingsGraphics;
	public Sprite[] clothingPerksIcons;

	//weapons
	public Sprite[] weaponsGraphics;

	//other
	public Sprite energyIcon;
	public Sprite energyGraphic;
	public Sprite endlessEnergyGraphic;
	public Sprite noAdsGraphic;

	void Awake()
	{
		instance = this;
	}
	
	public Sprite GetRewardIcon(GSReward reward)
	{
		// Only resource and support rewards get their own icon. Weapon, Clothing, NoAds,
		// EndlessEnergy and any unlisted type get the coin icon.
		switch(reward.rewardType)
		{
		case GSRewardType.Coins:
			return coinIcon;
		case GSRewardType.Crystals:
			return crystalIcon;
		case GSRewardType.BulletsRegular:
			return bulletsRegularIcon;
		case GSRewardType.BulletsPiercing:
			return bulletsPiercingIcon;
		case GSRewardType.BulletsExplo:
			return bulletsExploIcon;
		case GSRewardType.Rocket:
			return rockIcon;
		case GSRewardType.Wave:
			return waveIcon;
		case GSRewardType.NoOverheating:
			return nooverheatingIcon;
		case GSRewardType.Medpack:
			return medpackIcon;
		case GSRewardType.Energy:
			return energyIcon;
        case GSRewardType.Weapon:
        case GSRewardType.Clothing:
        case GSRewardType.NoAds:
        case GSRewardType.EndlessEnergy:
				return coinIcon;
		default:
			return coinIcon;
		}
	}
	
	/// <summary>
	/// This is the only reward lookup that gives every listed type its own sprite.
	/// </summary>
	public Sprite GetRewardGraphic(GSReward reward)
	{
		switch(reward.rewardType)
		{
		case GSRewardType.Coins:
			return coinGraphic;
		case GSRewardType.Crystals:
			return crystalGraphic;
		case GSRewardType.BulletsRegular:
			return bulletsRegularGraphic;
		case GSRewardType.BulletsPiercing:
			return bulletsPiercingGraphic;
		case GSRewardType.BulletsExplo:
			return bulletsExploGraphic;
		case GSRewardType.Rocket:
			return rockGraphic;
		case GSRewardType.Wave:
			return waveGraphic;
		case GSRewardType.NoOverheating:
			return nooverheatingGraphic;
		case GSRewardType.Medpack:
			return medpackGraphic;
		case GSRewardType.Energy:
			return energyGraphic;
		case GSRewardType.EndlessEnergy:
			return endlessEnergyGraphic;
		case GSRewardType.NoAds:
			return noAdsGraphic;
		case GSRewardType.Weapon:
			// amountOrId is used as an index without a range check, so it must lie within the
			// array or the lookup throws IndexOutOfRangeException.
			return weaponsGraphics[reward.amountOrId];
		case GSRewardType.Clothing:
			return clothingsGraphics[reward.amountOrId];
		default:
			return coinGraphic;
		}
	}
	
	public Sprite GetRewardPictogram(GSReward reward)
	{
		// Only Crystals gets its own pictogram, and every other type, listed or not, gets the coin
		// pictogram.
		switch(reward.rewardType)
		{
		case GSRewardType.Coins:
			return coinPictogram;
		case GSRewardType.Crystals:
			return crystalPictogram;
		case GSRewardType.BulletsRegular:
		case GSRewardType.BulletsPiercing:
		case GSRewardType.BulletsExplo:
		case GSRewardType.Rocket:
		case GSRewardType.Wave:
		case GSRewardType.Medpack:
		case GSRewardType.NoOverheating:
		case GSRewardType.Weapon:
		case GSRewardType.Clothing:
		case GSRewardType.Energy:
		case GSRewardType.NoAds:
		case GSRewardType.EndlessEnergy:
			return coinPictogram;
		default:
			return coinPictogram;
		}
	}

	public Sprite GetAmmoIcon(BulletType bType)
	{
		// Packs, Unlimited and unlisted types share the regular bullet icon.
		switch(bType)
		{
		case BulletType.Basic:
			return bulletsRegularIcon;
		case BulletType.Piercing:
			return bulletsPiercingIcon;
		case BulletType.Explo:
			return bulletsExploIcon;

		case BulletType.BasicPack:
		case BulletType.PiercingPack:
		case BulletType.ExploPack:
		case BulletType.Unlimited:
				return bulletsRegularIcon;
		default:
			return bulletsRegularIcon;
		}
	}

    public Sprite GetAmmoGraphic(BulletType bType)
    {
        // This is the only ammo lookup with separate sprites for packs and Unlimited. None and any
        // other type return the regular graphic.
        switch (bType)
        {
            case BulletType.Basic: return bulletsRegularGraphic;
            case BulletType.BasicPack: return bulletsPackRegularGraphic;
            case BulletType.Explo: return bulletsExploGraphic;
            case BulletType.ExploPack: return bulletsPackExploGraphic;
            case BulletType.Piercing: return bulletsPiercingGraphic;
            case BulletType.PiercingPack: return bulletsPackPiercingGraphic;
            case BulletType.Unlimited: return bulletsUnlimitedGraphic;
        }

        return bulletsRegularGraphic;
    }

	public Sprite GetAmmoPictogram(BulletType bType)
	{
		// Packs and Unlimited share the regular pictogram, as in GetAmmoIcon.
		switch(bType)
		{
		case BulletType.Basic:
			return bulletsRegularPictogram;
		case BulletType.Piercing:
			return bulletsPiercingPictogram;
		case BulletType.Explo:
			return bulletsExploPictogram;
		case BulletType.BasicPack:
		case BulletType.PiercingPack:
		case BulletType.ExploPack:
		case BulletType.Unlimited:
			return bulletsRegularPictogram;
		default:
			return bulletsRegularPictogram;
		}
	}
	
	public Sprite GetSupportGraphic(SupportType sType)
	{
		// Types without a case, Multicoins among them, get rockGraphic, the same sprite as
		// Grenade.
		switch(sType)
		{
		case SupportType.Grenade:
			return rockGraphic;
		case SupportType.Molotov:
			return waveGraphic;
		case SupportType.FastReload:
			return nooverheatingGraphic;
		case SupportType.Defibrilator:
			return medpackGraphic;
		default:
			return rockGraphic;
		}
	}

	public Sprite GetSupportIcon(SupportType sType)
	{
		// Same mapping as GetSupportGraphic, returning icons instead.
		switch(sType)
		{
		case SupportType.Grenade:
			return rockIcon;
		case SupportType.Molotov:
			return waveIcon;
		case SupportType.FastReload:
			return nooverheatingIcon;
		case SupportType.Defibrilator:
			return medpackIcon;
		default:
			return rockIcon;
		}
	}

	public Sprite GetPowerupGraphic(PowerupType pType)
	{
		switch(pType)
		{
		case PowerupType.Invulnerability:
			return invulnerabilityGraphic;
		case PowerupType.Superpower:
			return superpowerGraphic;
		case PowerupType.Wealth:
			return wealthGraphic;
		default:
			return invulnerabilityGraphic;
		}
	}

	public Sprite GetWeaponGraphic(WeaponType wType)
	{
		// Out-of-range values return null instead of throwing: with five sprites, a value of 5 or
		// -1 gives null, so callers must handle null.
		if((int)wType < 0 || (int)wType >= weaponsGraphics.Length)
			return null;
		
		return weaponsGraphics[(int)wType];
	}

	public Sprite GetClothingGraphic(ClothingType cType)
	{
		// Same bounds check as GetWeaponGraphic.
		if((int)cType < 0 || (int)cType >= clothingsGraphics.Length)
			return null;
		
		return clothingsGraphics[(int)cType];
	}

	public Sprite GetClothingPerkIcon(ClothingPerks cpType)
	{
		// Same bounds check, applied to the perk icons.
		if((int)cpType < 0 || (int)cpType >= clothingPerksIcons.Length)
			return null;
		
		return clothingPerksIcons[(int)cpType];
	}
}
