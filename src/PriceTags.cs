/*
 * Named price tiers. The default (premium) buyable set is the free tier, tier 0.
 */
public static class PriceTags
{
    public static class BuyableWithMoney
    {
        public const PriceTier PREMIUM = PriceTier.Free;
    }
}
