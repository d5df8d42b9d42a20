// Stand-in for the Unibill billing SDK. It answers unpaid: every item the game asks for exists with a
// price, but a purchase never completes and a restore finds nothing. Only a test's own call
// (Unibiller.TestMarkPurchased) marks an item bought.
using System;
using System.Collections.Generic;
using Unibill;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; internal set; }
    }
}

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
    public string Id { get; internal set; }
    public PurchaseType PurchaseType { get; internal set; }
    public string localizedPriceString { get; internal set; }
}

public static class Unibiller
{
    // The lasting unlocks are the store's non-consumables; every other item can be bought again.
    static readonly string[] nonConsumables = { "purchase.noads", "purchase.energy" };
    static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
    static readonly HashSet<string> bought = new HashSet<string>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<bool> onTransactionsRestored;

    public static bool Initialised { get; private set; }

    public static void Initialise(object runtimeProducts)
    {
        Initialised = true;
        onBillerReady?.Invoke(UnibillState.SUCCESS);
    }

    public static PurchasableItem GetPurchasableItemById(string id)
    {
        if (!items.TryGetValue(id, out var item))
            items[id] = item = new PurchasableItem { Id = id, localizedPriceString = "$0.99",
                PurchaseType = Array.IndexOf(nonConsumables, id) >= 0 ? PurchaseType.NonConsumable : PurchaseType.Consumable };
        return item;
    }

    public static int GetPurchaseCount(PurchasableItem item) => bought.Contains(item.Id) ? 1 : 0;

    public static void initiatePurchase(string id, string developerPayload = "") =>
        Debug.Log("[Unibill] purchase of " + id + " not completed: no payment here");

    public static void restoreTransactions()
    {
        Debug.Log("[Unibill] restore: nothing bought");
        onTransactionsRestored?.Invoke(true);
    }

    /// <summary>For tests only: marks an item bought, as a past purchase on the store account would.</summary>
    public static void TestMarkPurchased(string id) => bought.Add(id);
}
