/// <summary>
/// Store ids of the products listed in the billing inventory (Resources/unibillInventory.json).
/// </summary>
public static class PurchaseConstants
{
    public const string firstPackPurchaseID = "bonus_pack_1";
    public const string secondPackPurchaseID = "bonus_pack_2";
    public const string allInPackPurchaseID = "all_in_package";
    public const string removeAdsPurchaseID = "remove_ads";
}
