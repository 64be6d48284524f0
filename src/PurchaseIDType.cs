/// <summary>
/// The local purchase types; PurchaseHelper maps each to its store id.
/// </summary>
public enum PurchaseIDType
{
    Default,
    Pack1,
    Pack2,
    AllPacks,
    RemoveAds
}
