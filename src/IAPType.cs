/*
 * The store products: gem and coin packs (names built as "Gems"+n / "Coins"+n), remove ads and double coins.
 */
public enum IAPType
{
    None = 0,
    Gems1,
    Gems2,
    Gems3,
    Gems4,
    Gems5,
    Coins1,
    Coins2,
    Coins3,
    Coins4,
    Coins5,
    NoAds,
    DoubleCoin
}
