using System;

/// <summary>
/// A queued purchase request: its type and the callbacks for its outcome. The cancel callback is
/// optional.
/// </summary>
public class Purchase
{
    public Purchase(PurchaseIDType purchaseID, Action successCallback, Action failedCallback)
        : this(purchaseID, successCallback, failedCallback, null)
    {
    }

    public Purchase(PurchaseIDType purchaseID, Action successCallback, Action failedCallback, Action canceledCallback)
    {
        PurchaseID = purchaseID;
        SuccessPurchaseCallback = successCallback;
        FailedPurchaseCallback = failedCallback;
        CanceledPurchaseCallback = canceledCallback;
    }

    public PurchaseIDType PurchaseID { get; private set; }

    public Action SuccessPurchaseCallback { get; private set; }

    public Action FailedPurchaseCallback { get; private set; }

    public Action CanceledPurchaseCallback { get; private set; }
}
