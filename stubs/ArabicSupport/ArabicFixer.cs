/* Stand-in for ArabicSupport's ArabicFixer, which shapes Arabic text for display: the namespace the game imports; it calls nothing in it. */
namespace ArabicSupport
{
    public static class ArabicFixer
    {
    }
}
