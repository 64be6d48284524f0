/// <summary>
/// PurchaseHelper makes it and calls Subscribe once billing is ready; it has no behaviour of its own.
/// </summary>
public class PurchaseProvider
{
    public void Subscribe()
    {
    }
}
