/// <summary>
/// One price row, filed by Type and then Element.
/// </summary>
public class EditorPriceData {

    public string Type;
    public string Category;
    public string Element;
    public Currency CurrencyGroup;
    public InventoryItemTier Tier;
    public int Quantity;
}
