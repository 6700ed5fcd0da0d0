/// <summary>
/// Wraps one store product. ProductID is taken from the Android id and the iOS id is not kept.
/// Price reads the price from SKUInfo, or "0" when none is set. PurchaseAction calls the delegate
/// given at construction, passing this instance.
/// </summary>
public class IAPInfo
{
	public string ProductID
    {
		get;
		private set;
    }

    public GoogleSkuInfo SKUInfo
    {
        get;
        set;
    }

    public string Price
    {
        get
        {
            if (SKUInfo != null)
                return SKUInfo.price;
            return "0";
        }
    }

    public delegate void IAPDelegate(IAPInfo iapInfo);
    private IAPDelegate purchaseAction;

    ///////////////////////////////////   CONSTRUCTOR   ///////////////////////////////////

    public IAPInfo(string productIdIOS, string productIdAndroid, IAPDelegate purchaseAction)
    {
        ProductID = productIdAndroid;
        this.purchaseAction = purchaseAction;
    }

    public void PurchaseAction()
    {
        purchaseAction(this);
    }

    public override string ToString()
    {
        return "ProductID: " + ProductID + "\r\n" +
            "Price: " + Price;
    }
}
