// Plain stand-in for the Unibill billing service (not rebuilt): it reads the product ids of the billing
// inventory and answers on a later frame, as a store does. It answers unpaid: a purchase fails, a restore
// finds nothing owned. Only a test's own call (the internal members) may record a purchase, make the next
// purchase complete or be cancelled, or make the next restore fail.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
    SUCCESS,
    CRITICAL_ERROR
}

public class PurchasableItem
{
    internal PurchasableItem(string id)
    {
        Id = id;
    }

    public string Id { get; private set; }
}

namespace Unibill
{
    public class PurchaseEvent
    {
        internal PurchaseEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }

        public PurchasableItem PurchasedItem { get; private set; }
    }
}

public static class Unibiller
{
    private static PurchasableItem[] items = new PurchasableItem[0];
    /// <summary>
    /// Counts live only in this static dictionary, so they start at zero in every run, whereas
    /// Unibill keeps its purchase record between runs.
    /// </summary>
    private static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
    private static bool initialising;
    private static string nextPurchase;
    private static bool failNextRestore;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<bool> onTransactionsRestored;

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return items; }
    }

    /// <summary>Reads the inventory (Resources/unibillInventory.json) and reports ready on a later frame.</summary>
    public static void Initialise(object runtimeProducts)
    {
        if (initialising)
            return;
        initialising = true;
        // The runtimeProducts argument is ignored here, while Unibill adds those products to the
        // ones in the inventory.
        TextAsset inventory = (TextAsset)Resources.Load("unibillInventory.json", typeof(TextAsset));
        UnibillState state = UnibillState.CRITICAL_ERROR;
        if (inventory != null)
        {
            List<PurchasableItem> list = new List<PurchasableItem>();
            using (JsonDocument doc = JsonDocument.Parse(inventory.text))
            {
                foreach (JsonElement item in doc.RootElement.GetProperty("purchasableItems").EnumerateArray())
                    list.Add(new PurchasableItem(item.GetProperty("id").GetString()));
            }
            items = list.ToArray();
            state = UnibillState.SUCCESS;
        }
        Engine.Later(() =>
        {
            initialising = false;
            if (onBillerReady != null)
                onBillerReady(state);
        });
    }

    public static void initiatePurchase(string purchasableId, string developerPayload)
    {
        Debug.Log("Unibiller.initiatePurchase " + purchasableId);
        PurchasableItem item = Array.Find(items, x => x.Id == purchasableId) ?? new PurchasableItem(purchasableId);
        string outcome = nextPurchase;
        nextPurchase = null;
        Engine.Later(() =>
        {
            if (outcome == "complete")
            {
                RecordPurchase(item.Id);
                if (onPurchaseCompleteEvent != null)
                    onPurchaseCompleteEvent(new Unibill.PurchaseEvent(item));
            }
            else if (outcome == "cancel")
            {
                if (onPurchaseCancelled != null)
                    onPurchaseCancelled(item);
            }
            else if (onPurchaseFailed != null)
            {
                onPurchaseFailed(item);
            }
        });
    }

    public static void restoreTransactions()
    {
        bool restored = !failNextRestore;
        failNextRestore = false;
        Engine.Later(() =>
        {
            if (onTransactionsRestored != null)
                onTransactionsRestored(restored);
        });
    }

    public static int GetPurchaseCount(string purchasableId)
    {
        int count;
        return purchaseCounts.TryGetValue(purchasableId, out count) ? count : 0;
    }

    internal static void RecordPurchase(string purchasableId)
    {
        purchaseCounts[purchasableId] = GetPurchaseCount(purchasableId) + 1;
    }

    internal static void CompleteNextPurchase()
    {
        nextPurchase = "complete";
    }

    internal static void CancelNextPurchase()
    {
        nextPurchase = "cancel";
    }

    internal static void FailNextRestore()
    {
        failNextRestore = true;
    }

    internal static void Reset()
    {
        onBillerReady = null;
        onPurchaseCompleteEvent = null;
        onPurchaseFailed = null;
        onPurchaseCancelled = null;
        onTransactionsRestored = null;
        items = new PurchasableItem[0];
        purchaseCounts.Clear();
        initialising = false;
        nextPurchase = null;
        failNextRestore = false;
    }
}
