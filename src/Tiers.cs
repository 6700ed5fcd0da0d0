/*
 * Strength tier of generated players and competitions (a competition's index + 1, halved: 0..4).
 */
public enum Tiers
{
    Tier1,
    Tier2,
    Tier3,
    Tier4,
    Tier5
}
