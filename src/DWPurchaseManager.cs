/*
 * Maps store product ids to in-game rewards and connects the Unibill billing events to awarding
 * those rewards through PlayerInfo. Init must run first: it subscribes the handlers and starts
 * Unibill. Only a ready callback without a critical error sets the initialized flag, which
 * GetPrice, Buy and RestorePurchases check. A completed purchase is looked up in the fixed table,
 * then the skull offers, then the general offers, and non-consumables are also marked in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Unibill;
using UnityEngine;

public static class DWPurchaseManager
{
    /// <summary>
    /// Ids not listed here are searched for in DWSpecialOfferManager by the completion handlers.
    /// One entry may hold several rewards, and all of them are awarded in array order.
    /// </summary>
    private static Dictionary<string, GSReward[]> purchasableItems = new Dictionary<string, GSReward[]>()
    {
        { "purchase.crystals1", new GSReward[] { new GSReward(GSRewardType.Crystals, 10000) } },
        { "purchase.crystals2", new GSReward[] { new GSReward(GSRewardType.Crystals, 50000) } },
        { "purchase.crystals3", new GSReward[] { new GSReward(GSRewardType.Crystals, 150000) } },
        { "purchase.crystals4", new GSReward[] { new GSReward(GSRewardType.Crystals, 500000) } },
        { "purchase.crystals5", new GSReward[] { new GSReward(GSRewardType.Crystals, 1000000) } },
        { "purchase.crystals6", new GSReward[] { new GSReward(GSRewardType.Crystals, 3000000) } },
        { "purchase.coins1", new GSReward[] { new GSReward(GSRewardType.Coins, 100000) } },
        { "purchase.coins2", new GSReward[] { new GSReward(GSRewardType.Coins, 250000) } },
        { "purchase.coins3", new GSReward[] { new GSReward(GSRewardType.Coins, 500000) } },
        { "purchase.coins4", new GSReward[] { new GSReward(GSRewardType.Coins, 1000000) } },
        { "purchase.coins5", new GSReward[] { new GSReward(GSRewardType.Coins, 5000000) } },
        { "purchase.coins6", new GSReward[] { new GSReward(GSRewardType.Coins, 10000000) } },
        { "purchase.noads", new GSReward[] { new GSReward(GSRewardType.NoAds, 1) } },
        { "purchase.energy", new GSReward[] { new GSReward(GSRewardType.EndlessEnergy, 1) } },
    };
    /// <summary>
    /// Set only by HandleOnBillerReady when the state is not a critical error.
    /// </summary>
    private static bool initialized;
    private static bool isInitialized { get { return initialized; } }
    /// <summary>
    /// Separate from initialized, so a second Init is blocked even when billing never became ready
    /// and the failed start is not retried here.
    /// </summary>
    private static bool initCalled;

    public static void Init()
    {
        if (initCalled)
            return;

        initCalled = true;

        Unibiller.onBillerReady += HandleOnBillerReady;
        Unibiller.onPurchaseCompleteEvent += HandleOnPurchaseCompleteEvent;
        Unibiller.onTransactionsRestored += HandleOnTransactionsRestored;

        Unibiller.Initialise(null);
    }

    /// <summary>
    /// The success flag is ignored, and the bullet, coin and skull displays are refreshed either
    /// way.
    /// </summary>
    private static void HandleOnTransactionsRestored(Boolean success)
    {
        DWUIUpdater.UpdateBullets();
        DWUIUpdater.UpdateCoins();
        DWUIUpdater.UpdateSkulls();
    }

    /// <summary>
    /// The fixed table wins. Otherwise every skull offer with a matching inAppId is awarded, and
    /// the general offers are searched only when no skull offer matched. An id found nowhere awards
    /// nothing but can still be flagged as purchased below.
    /// </summary>
    private static void HandleOnPurchaseCompleteEvent(PurchaseEvent obj)
    {
        if (purchasableItems.ContainsKey(obj.PurchasedItem.Id))
        {
            var rewards = purchasableItems[obj.PurchasedItem.Id];
            foreach (var reward in rewards)
                PlayerInfo.Award(reward);
        }
        else
        {
            bool found = false;
            for (int i = 0; i < DWSpecialOfferManager.skullOffers.Length; i++)
            {
                if (DWSpecialOfferManager.skullOffers[i].inAppId == obj.PurchasedItem.Id)
                {
                    found = true;

                    foreach (var reward in DWSpecialOfferManager.skullOffers[i].rewards)
                        PlayerInfo.Award(reward);
                }
            }
            if (!found)
            {
                for (int i = 0; i < DWSpecialOfferManager.offers.Length; i++)
                {
                    // There is no break, so duplicate inAppId entries each grant their rewards.
                    if (DWSpecialOfferManager.offers[i].inAppId == obj.PurchasedItem.Id)
                    {
                        foreach (var reward in DWSpecialOfferManager.offers[i].rewards)
                            PlayerInfo.Award(reward);
                    }
                }
            }
        }
        // Writes "<id>.purchased" = 1, for example "purchase.noads.purchased", for non-consumables
        // only.
        if (obj.PurchasedItem.PurchaseType == PurchaseType.NonConsumable)
            PlayerPrefs.SetInt(obj.PurchasedItem.Id + ".purchased", 1);
    }

    /// <summary>
    /// Resolves the id the same way as the event overload, but logs monetization analytics for
    /// table and skull-offer matches. It reads the product type through Unibiller by id.
    /// </summary>
    public static void HandleOnPurchaseCompleteEvent(string obj)
    {
        if (purchasableItems.ContainsKey(obj))
        {
            AnalyticsManager.LogAnalyticsActionMonetization(obj);
            var rewards = purchasableItems[obj];
            foreach (var reward in rewards)
                PlayerInfo.Award(reward);
        }
        else
        {
            bool found = false;
            for (int i = 0; i < DWSpecialOfferManager.skullOffers.Length; i++)
            {
                if (DWSpecialOfferManager.skullOffers[i].inAppId == obj)
                {
                    found = true;

                    AnalyticsManager.LogAnalyticsActionMonetization(obj);
                    foreach (var reward in DWSpecialOfferManager.skullOffers[i].rewards)
                        PlayerInfo.Award(reward);
                }
            }
            if (!found)
            {
                for (int i = 0; i < DWSpecialOfferManager.offers.Length; i++)
                {
                    if (DWSpecialOfferManager.offers[i].inAppId == obj)
                    {
                        foreach (var reward in DWSpecialOfferManager.offers[i].rewards)
                            PlayerInfo.Award(reward);
                    }
                }
            }
        }
        if (Unibiller.GetPurchasableItemById(obj).PurchaseType == PurchaseType.NonConsumable)
            PlayerPrefs.SetInt(obj + ".purchased", 1);
    }

    /// <summary>
    /// On CRITICAL_ERROR the handler stays subscribed and initialized stays false. Any other state
    /// marks billing ready and unsubscribes, so later ready events are ignored.
    /// </summary>
    private static void HandleOnBillerReady(UnibillState state)
    {
        if (state == UnibillState.CRITICAL_ERROR)
        {
            return;
        }

        initialized = true;
        Unibiller.onBillerReady -= HandleOnBillerReady;
    }

    public static string GetPrice(string id)
    {
        // Before billing is ready this returns an empty string instead of querying Unibill.
        return initialized ?
            Unibiller.GetPurchasableItemById(id).localizedPriceString :
            string.Empty;
    }

    public static void Buy(string id)
    {
        // Without a ready biller the user gets a connection popup and nothing happens.
        // RestorePurchases does the same.
        if (initialized == false)
        {
            GSMenuManager.instance.popupsManager.ShowInfoPopup("No connection", "Cannot connect to the internet", "OK", null);
            return;
        }

        var product = Unibiller.GetPurchasableItemById(id);
        // An owned non-consumable, meaning one with a purchase count above zero, is granted again
        // locally through the string handler without starting a transaction.
        if (product.PurchaseType == PurchaseType.NonConsumable && Unibiller.GetPurchaseCount(product) > 0)
        {
            HandleOnPurchaseCompleteEvent(id);
            return;
        }

        Unibiller.initiatePurchase(id, string.Empty);
    }

    public static void RestorePurchases()
    {
        if (initialized == false)
        {
            GSMenuManager.instance.popupsManager.ShowInfoPopup("No connection", "Cannot connect to the internet", "OK", null);
            return;
        }
        Unibiller.restoreTransactions();
    }

    public static GSReward[] GetReward(string id)
    {
        // Unknown ids yield a single 0-coin reward, never null.
        if (purchasableItems.ContainsKey(id))
            return purchasableItems[id];
        else
            return new GSReward[] { new GSReward(GSRewardType.Coins, 0) };
    }
}
