/*
 * The currencies a price or a reward is paid in. Gold is the premium currency (gems), Money the
 * soft one (coins); Videos means "watch rewarded videos". Reachable unqualified from every file.
 */
global using Currency = ElmeNex.Core.SaveGame.Currency;

namespace ElmeNex.Core.SaveGame
{
    public enum Currency
    {
        Gold,
        Money,
        Videos,
        None,
        Skills,
        PowerUp,
        PlayerEditor,
        PREMIUM
    }
}
