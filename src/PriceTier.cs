/*
 * The price tier of an inventory item. Tier 0 is free: items of that tier are unlocked on a fresh slot.
 */
public enum PriceTier
{
    Free = 0,
    Unknown
}
