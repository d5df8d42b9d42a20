/*
 * Holds two fixed offer lists, one sold for real money and one for skulls, and picks an offer by
 * index. The lists share in-app ids and offer indexes, and the skull list leaves out the NoAds
 * reward. Each picker wraps the index into range, then steps forward past non-consumable offers
 * the player has already bought. It checks the Unibiller catalog and a PlayerPrefs flag keyed by
 * the item id plus ".purchased". The component is added lazily to the persistent anchor object the
 * first time instance is read.
 */
using UnityEngine;

public sealed class DWSpecialOfferManager
    : MonoBehaviour
{
    public const bool SPECIAL_OFFERS_DISABLED = false;

    /// <summary>
    /// For every entry, the array position matches the second constructor argument (0 to 10), and
    /// the reward list ends with NoAds. GetSpecialOfferSkulls uses a Clothing reward's value as an
    /// index into PlayerInfo.unlockedOutfits.
    /// </summary>
    public static readonly DWSpecialOfferParams[] offers = new DWSpecialOfferParams[]
    {
        new DWSpecialOfferParams("offer.subzero", 0,
            new GSReward[] { new GSReward(GSRewardType.Clothing, 2), new GSReward(GSRewardType.Weapon, 2), new GSReward(GSRewardType.NoOverheating, 20), new GSReward(GSRewardType.BulletsRegular, 10000), new GSReward(GSRewardType.NoAds, 1) }),

        new DWSpecialOfferParams("offer.newcomer", 1, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 4), new GSReward(GSRewardType.Weapon, 3), new GSReward(GSRewardType.Weapon, 4), new GSReward(GSRewardType.Wave, 50), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.plasmocalypse", 2, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 6), new GSReward(GSRewardType.Weapon, 8), new GSReward(GSRewardType.BulletsPiercing, 5000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.battlestock", 3, 
            new GSReward[] { new GSReward(GSRewardType.Wave, 50), new GSReward(GSRewardType.Rocket, 50), new GSReward(GSRewardType.NoOverheating, 50), new GSReward(GSRewardType.Medpack, 50), new GSReward(GSRewardType.Crystals, 2000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.impel", 4, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 8), new GSReward(GSRewardType.Energy, 100), new GSReward(GSRewardType.Medpack, 100), new GSReward(GSRewardType.Crystals, 5000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.carnage", 5, 
            new GSReward[] { new GSReward(GSRewardType.Rocket, 100), new GSReward(GSRewardType.NoOverheating, 100), new GSReward(GSRewardType.BulletsRegular, 100000), new GSReward(GSRewardType.BulletsPiercing, 100000), new GSReward(GSRewardType.BulletsExplo, 100000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.duty", 6, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 9), new GSReward(GSRewardType.Weapon, 13), new GSReward(GSRewardType.Weapon, 14), new GSReward(GSRewardType.Coins, 200000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.stellar", 7, 
            new GSReward[] { new GSReward(GSRewardType.Weapon, 18), new GSReward(GSRewardType.BulletsPiercing, 100000), new GSReward(GSRewardType.Crystals, 10000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.pureenergy", 8,
            new GSReward[] { new GSReward(GSRewardType.Weapon, 19), new GSReward(GSRewardType.EndlessEnergy, 1), new GSReward(GSRewardType.Coins, 500000), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.outbreak", 9,
            new GSReward[] { new GSReward(GSRewardType.Weapon, 20), new GSReward(GSRewardType.BulletsExplo, 50000), new GSReward(GSRewardType.Rocket, 100), new GSReward(GSRewardType.NoAds, 1)}),

        new DWSpecialOfferParams("offer.invictus", 10,
            new GSReward[] { new GSReward(GSRewardType.Clothing, 12), new GSReward(GSRewardType.Coins, 2500000), new GSReward(GSRewardType.Crystals, 50000), new GSReward(GSRewardType.NoAds, 1)}),
    };

    /// <summary>
    /// These are the same offers in the same order, without NoAds; only newcomer lists its rewards
    /// in a different order. The in-app ids are the same strings as in offers, so both pickers look
    /// up the same catalog entry for a given offer.
    /// </summary>
    public static readonly DWSpecialOfferParams[] skullOffers = new DWSpecialOfferParams[]
    {
        new DWSpecialOfferParams("offer.subzero", 0,
            new GSReward[] { new GSReward(GSRewardType.Clothing, 2), new GSReward(GSRewardType.Weapon, 2), new GSReward(GSRewardType.NoOverheating, 20), new GSReward(GSRewardType.BulletsRegular, 10000) }),

        new DWSpecialOfferParams("offer.newcomer", 1, 
            new GSReward[] { new GSReward(GSRewardType.Weapon, 3), new GSReward(GSRewardType.Weapon, 4), new GSReward(GSRewardType.Clothing, 4), new GSReward(GSRewardType.Wave, 50)}),

        new DWSpecialOfferParams("offer.plasmocalypse", 2, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 6), new GSReward(GSRewardType.Weapon, 8), new GSReward(GSRewardType.BulletsPiercing, 5000)}),

        new DWSpecialOfferParams("offer.battlestock", 3, 
            new GSReward[] { new GSReward(GSRewardType.Wave, 50), new GSReward(GSRewardType.Rocket, 50), new GSReward(GSRewardType.NoOverheating, 50), new GSReward(GSRewardType.Medpack, 50), new GSReward(GSRewardType.Crystals, 2000)}),

        new DWSpecialOfferParams("offer.impel", 4, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 8), new GSReward(GSRewardType.Energy, 100), new GSReward(GSRewardType.Medpack, 100), new GSReward(GSRewardType.Crystals, 5000)}),

        new DWSpecialOfferParams("offer.carnage", 5, 
            new GSReward[] { new GSReward(GSRewardType.Rocket, 100), new GSReward(GSRewardType.NoOverheating, 100), new GSReward(GSRewardType.BulletsRegular, 100000), new GSReward(GSRewardType.BulletsPiercing, 100000), new GSReward(GSRewardType.BulletsExplo, 100000)}),

        new DWSpecialOfferParams("offer.duty", 6, 
            new GSReward[] { new GSReward(GSRewardType.Clothing, 9), new GSReward(GSRewardType.Weapon, 13), new GSReward(GSRewardType.Weapon, 14), new GSReward(GSRewardType.Coins, 200000)}),

        new DWSpecialOfferParams("offer.stellar", 7, 
            new GSReward[] { new GSReward(GSRewardType.Weapon, 18), new GSReward(GSRewardType.BulletsPiercing, 100000), new GSReward(GSRewardType.Crystals, 10000)}),

        new DWSpecialOfferParams("offer.pureenergy", 8,
            new GSReward[] { new GSReward(GSRewardType.Weapon, 19), new GSReward(GSRewardType.EndlessEnergy, 1), new GSReward(GSRewardType.Coins, 500000)}),

        new DWSpecialOfferParams("offer.outbreak", 9,
            new GSReward[] { new GSReward(GSRewardType.Weapon, 20), new GSReward(GSRewardType.BulletsExplo, 50000), new GSReward(GSRewardType.Rocket, 100)}),

        new DWSpecialOfferParams("offer.invictus", 10,
            new GSReward[] { new GSReward(GSRewardType.Clothing, 12), new GSReward(GSRewardType.Coins, 2500000), new GSReward(GSRewardType.Crystals, 50000)}),
    };

    static DWSpecialOfferManager _instance;

    public static DWSpecialOfferManager instance
    {
        get
        {
            // The component is created on first access by adding it to the PersistentAnchor
            // object, and every later read returns that same component.
            if (_instance == null)
                _instance = PersistentAnchor.Get().gameObject.AddComponent<DWSpecialOfferManager>();

            return _instance;
        }
    }

    public bool OfferAvailable()
    {
        // Offers are withheld only in try mode. Outside it this returns true without looking at
        // purchases, which the getters handle instead.
        if (TryModeInfo.tryModeActive)
            return false;

        return true;
    }

    public DWSpecialOfferParams GetSpecialOffer(int idx)
    {
        // C# remainder keeps the sign, so negative indexes are shifted into range. With 11 offers,
        // -3 % 11 = -3 and 11 + -3 = 8, while -11 gives 11, which the later % 11 turns into 0.
        if (idx < 0)
        {
            idx = (offers.Length + idx % offers.Length);
        }

        // The loop stops at the first offer whose catalog item is missing, consumable or not
        // flagged as bought. idx keeps growing and each read wraps with % offers.Length, so a
        // bought offer at index 10 moves on to index 0.
        while (true)
        {
            PurchasableItem purchItem = Unibiller.GetPurchasableItemById(offers[idx % offers.Length].inAppId);
            if (purchItem != null && purchItem.PurchaseType != PurchaseType.Consumable && PlayerPrefs.GetInt(purchItem.Id + ".purchased", 0) != 0)
            {
                idx++;
            }
            else
            {
                break;
            }
        }

        // The same wrap is applied because idx may have grown past offers.Length inside the loop.
        return offers[idx % offers.Length];
    }

    public DWSpecialOfferParams GetSpecialOfferSkulls(int idx)
    {
        if (idx < 0)
        {
            idx = (skullOffers.Length + idx % skullOffers.Length);
        }

        // Unlike GetSpecialOffer, a bought non-consumable offer is still returned unless one of
        // its Clothing rewards is already unlocked. A bought stellar offer (7) has no Clothing
        // reward, so it is returned; a bought subzero offer (0) whose outfit 2 is unlocked moves
        // on to newcomer (1). Offers whose item is missing, consumable or unbought are returned at
        // once.
        while (true)
        {
            PurchasableItem purchItem = Unibiller.GetPurchasableItemById(skullOffers[idx % skullOffers.Length].inAppId);
            if (purchItem != null)
            { 
                if (purchItem.PurchaseType != PurchaseType.Consumable)
                {
                    if (PlayerPrefs.GetInt(purchItem.Id + ".purchased", 0) != 0)
                    {
                        bool clothingOffer = true;
                        foreach (GSReward reward in skullOffers[idx % skullOffers.Length].rewards)
                        {
                            if (reward.rewardType == GSRewardType.Clothing)
                            {
                                // The Clothing reward's amountOrId is the outfit index, so it must
                                // lie within PlayerInfo.unlockedOutfits. One unlocked outfit is
                                // enough to skip the offer.
                                if (PlayerInfo.unlockedOutfits[reward.amountOrId])
                                {
                                    clothingOffer = false;
                                }
                            }
                        }
                        if (clothingOffer)
                        {
                            break;
                        }
                        else
                        {
                            idx++;
                        }
                    }
                    else
                    {
                        break;
                    }
                    
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        return skullOffers[idx % skullOffers.Length];
    }
}

/// <summary>
/// One offer's catalog id, offer index and reward list. The fields are readonly, but the rewards
/// array's contents can still be changed.
/// </summary>
public sealed class DWSpecialOfferParams
{
    public readonly string inAppId;
    public readonly GSReward[] rewards;
    public readonly int offerIdx;

    /// <summary>
    /// The iconIdx argument is stored as offerIdx. Because of params, callers can pass rewards one
    /// by one or as an array, and the array is kept as passed, not copied.
    /// </summary>
    public DWSpecialOfferParams(string inAppId, int iconIdx, params GSReward[] rewards)
    {
        this.inAppId = inAppId;
        this.offerIdx = iconIdx;
        this.rewards = rewards;
    }

    public override string ToString()
    {
        return string.Format("[DWSpecialOfferParams: inAppId={0}, rewards={1}]", inAppId, rewards.ToPrintableString());
    }
}
