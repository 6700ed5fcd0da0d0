/* Stand-in for Prime31's Google purchase: a bought product, its order id and the store's JSON of it. */
using System.Text.Json;

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased
    }

    public string productId;
    public string orderId;
    public string developerPayload = string.Empty;
    public string originalJson;
    public GooglePurchaseState purchaseState = GooglePurchaseState.Purchased;

    internal GooglePurchase(string productId, string orderId)
    {
        this.productId = productId;
        this.orderId = orderId;
        originalJson = JsonSerializer.Serialize(new { orderId, productId, purchaseState = 0, developerPayload });
    }

    public override string ToString()
    {
        return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseState: {2}", productId, orderId, purchaseState);
    }
}
