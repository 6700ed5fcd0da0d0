/* Stand-in for Prime31's Google SKU info: a product id with its display price, here unknown ("0", no currency). */
public class GoogleSkuInfo
{
    public string productId;
    public string price = "0";
    public string priceCurrencyCode = string.Empty;

    internal GoogleSkuInfo(string productId)
    {
        this.productId = productId;
    }

    public override string ToString()
    {
        return string.Format("<GoogleSkuInfo> productId: {0}, price: {1}", productId, price);
    }
}
