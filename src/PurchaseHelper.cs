/*
 * Queues purchase requests with their callbacks, starts them through Unibiller once billing
 * reports ready, and sends Unibiller's completion, failure and cancellation results back to the
 * queued request whose mapped store ID matches. The constructor subscribes to Unibiller events and
 * starts initialisation only when the inventory resource loads. The ready handler sets
 * _billingServiceAvailable, which gates purchasing, restoring and the result handlers, and then
 * starts every queued request. GetIDFromPurchaseIDType turns enum values into the store ID strings
 * used for all matching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseHelper
{
    public bool Logged = true;

    /// <summary>
    /// Set to true only by HandleonBillerReady and never set back to false here.
    /// </summary>
    private bool _billingServiceAvailable = false;
    private PurchaseProvider _purchaseProvider;

    /// <summary>
    /// Pending requests; each is removed when its complete, failed or cancelled result arrives, and
    /// MakePurchase keeps at most one per PurchaseIDType.
    /// </summary>
    private List<Purchase> _purchases;

    public delegate void OnPurchaseComplete(string purchaseID);
    public event Action<bool> OnRestoreEvent;
    public event PurchaseHelper.OnPurchaseComplete OnPurchaseCompleteEvent;

    public PurchaseHelper()
    {
        _purchases = new List<Purchase>();

        _purchaseProvider = new PurchaseProvider();
        _billingServiceAvailable = false;
        // Without the inventory resource it is only logged, and billing is neither subscribed to nor started.
        if (Resources.Load("unibillInventory.json") == null)
        {
            DebugLog("You must define your purchasable inventory within the inventory editor!");
            return;
        }

        Unibiller.onBillerReady += HandleonBillerReady;
        Unibiller.onPurchaseCompleteEvent += HandleonPurchaseCompleteEvent;
        Unibiller.onPurchaseFailed += HandleonPurchaseFailed;
        Unibiller.onPurchaseCancelled += HandleonPurchaseCancelled;
        Unibiller.onTransactionsRestored += HandleonTransactionsRestored;
        Unibiller.Initialise(null);
    }


    public void Init()
    {
    }

    public void MakePurchase(PurchaseIDType purchaseID, Action successAction, Action failAction)
    {
        // Checks every pending request, whatever its type, and silently drops a repeat request for
        // the same ID, so the new callbacks never run.
        if (IsNonComsumablePurchaseAlreadyInQueue(purchaseID))
            return;

        Purchase purchase = new Purchase(purchaseID, successAction, failAction);
        _purchases.Add(purchase);

        // When billing is not ready, both calls re-run Unibiller.Initialise and return false; the
        // request stays queued and HandleonBillerReady starts it later.
        if (!TryInitiatePurchase(purchase))
            TryInitiatePurchase(purchase);
    }

    /// <summary>
    /// Same as the overload above but also stores a cancel callback; HandleonPurchaseCancelled
    /// checks that callback for null before calling it.
    /// </summary>
    public void MakePurchase(PurchaseIDType purchaseID, Action successAction, Action failAction, Action cancelAction)
    {
        if (IsNonComsumablePurchaseAlreadyInQueue(purchaseID))
            return;

        Purchase purchase = new Purchase(purchaseID, successAction, failAction, cancelAction);
        _purchases.Add(purchase);

        if (!TryInitiatePurchase(purchase))
            TryInitiatePurchase(purchase);
    }

    public void RestorePurchases()
    {
        // Before billing is ready the request is skipped, so OnRestoreEvent is not raised.
        if (_billingServiceAvailable)
            Unibiller.restoreTransactions();
    }

    public PurchasableItem[] GetAllPurchaseItems()
    {
        return Unibiller.AllPurchasableItems;
    }

    private bool IsNonComsumablePurchaseAlreadyInQueue(PurchaseIDType purchaseID)
    {
        foreach (Purchase purchase in _purchases)
        {
            if (purchase.PurchaseID == purchaseID)
                return true;
        }

        return false;
    }

    public string GetIDFromPurchaseIDType(PurchaseIDType type)
    {
        switch (type)
        {
            case PurchaseIDType.Pack1:
                return PurchaseConstants.firstPackPurchaseID;
            case PurchaseIDType.Pack2:
                return PurchaseConstants.secondPackPurchaseID;
            case PurchaseIDType.AllPacks:
                return PurchaseConstants.allInPackPurchaseID;
            case PurchaseIDType.RemoveAds:
                return PurchaseConstants.removeAdsPurchaseID;
            default:
                // Default and any other value give an empty string, which TryInitiatePurchase
                // would pass on to Unibiller unchanged.
                return string.Empty;
        }
    }

    public PurchaseIDType GetPurchaseIDTypeFromID(string purchaseID)
    {
        // Comparisons ignore case, so an ID that differs from a constant only in letter case still
        // maps; anything unmatched gives Default.
        if (string.Compare(purchaseID, PurchaseConstants.firstPackPurchaseID, true) == 0)
        {
            return PurchaseIDType.Pack1;
        }
        else if(string.Compare(purchaseID, PurchaseConstants.secondPackPurchaseID, true) == 0)
        {
            return PurchaseIDType.Pack2;
        }
        else if (string.Compare(purchaseID, PurchaseConstants.allInPackPurchaseID, true) == 0)
        {
            return PurchaseIDType.AllPacks;
        }
        else if(string.Compare(purchaseID, PurchaseConstants.removeAdsPurchaseID, true) == 0)
        {
            return PurchaseIDType.RemoveAds;
        }
        else
        {
            return PurchaseIDType.Default;
        }
    }

    private void HandleonPurchaseCompleteEvent(Unibill.PurchaseEvent obj)
    {
        if (_billingServiceAvailable)
        {
            // Unlike GetPurchaseIDTypeFromID, this uses case-sensitive string equality, and only
            // the first matching queued request is used.
            Purchase purchase = _purchases.Find(x => GetIDFromPurchaseIDType(x.PurchaseID) == obj.PurchasedItem.Id);

            if (purchase != null)
            {
                DebugLog("Purchase complete successfully. ID " + obj.PurchasedItem.Id);

                purchase.SuccessPurchaseCallback();

                _purchases.Remove(purchase);
            }
            
            // Raised for every completed purchase while billing is available, even when no queued
            // request matched.
            if (OnPurchaseCompleteEvent != null)
            {
                OnPurchaseCompleteEvent(obj.PurchasedItem.Id);
            }
        }
    }

    private void HandleonPurchaseFailed(PurchasableItem obj)
    {
        if (_billingServiceAvailable)
        {
            Purchase purchase = _purchases.Find(x => GetIDFromPurchaseIDType(x.PurchaseID) == obj.Id);

            if (purchase != null)
            {
                // Logs the enum value, not the store ID that the complete handler logs.
                DebugLog("Purchase failed. ID " + purchase.PurchaseID);
                purchase.FailedPurchaseCallback();
                _purchases.Remove(purchase);
            }
        }
    }
    private void HandleonPurchaseCancelled(PurchasableItem obj){
        if (_billingServiceAvailable) {
            Purchase purchase = _purchases.Find (x => GetIDFromPurchaseIDType (x.PurchaseID) == obj.Id);

            if (purchase != null) {
                DebugLog ("Purchase canceled. ID " + purchase.PurchaseID);
                
                if (purchase.CanceledPurchaseCallback != null) purchase.CanceledPurchaseCallback ();
                
                _purchases.Remove (purchase);
            }
        }
    }

    private void HandleonTransactionsRestored(bool obj)
    {
        // Unlike the purchase handlers, this one is not gated on _billingServiceAvailable.
        DebugLog("Transaction restore callback " + obj);

        if (OnRestoreEvent != null)
        {
            OnRestoreEvent(obj);
        }
    }

    private void HandleonBillerReady(UnibillState obj)
    {
        // Any state other than CRITICAL_ERROR counts as ready.
        if (obj != UnibillState.CRITICAL_ERROR)
        {
           DebugLog("Unibilling initialized successfully.");

            _billingServiceAvailable = true;
            _purchaseProvider.Subscribe();
            // Starts every queued request in turn; they stay in the list until a result handler
            // removes them.
            for (int i = 0; i < _purchases.Count; i++)
            {
                TryInitiatePurchase(_purchases[i]);
            }
        }
        else
        {
            DebugLog("Unibilling initialized failed.");
        }
    }

    protected bool TryInitiatePurchase(Purchase purchase)
    {
        Debug.Log("TryInitiatePurchase  " + purchase.PurchaseID);
        if (_billingServiceAvailable)
        {
            Debug.Log("_billingServiceAvailable  " + _billingServiceAvailable);
            Unibiller.initiatePurchase(GetIDFromPurchaseIDType(purchase.PurchaseID), string.Empty);
            return true;
        }
        Debug.Log("_billingServiceAvailable  " + _billingServiceAvailable);
        // Each start attempt made before billing is ready calls Initialise again, so
        // initialisation is retried on demand.
        Unibiller.Initialise(null);

        return false;
    }

    private void DebugLog(string message)
    {
        // Messages from DebugLog are dropped when Logged is false; the Debug.Log calls in
        // TryInitiatePurchase ignore this flag.
        if (Logged) Debug.Log("[PurchaseHelper] " + message);
    }

    public bool IsPurchaseAvailable{get{ return _billingServiceAvailable;}}
}
