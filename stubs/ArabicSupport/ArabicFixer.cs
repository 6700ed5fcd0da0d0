/* Stand-in for ArabicSupport's ArabicFixer, which shapes Arabic text for display: here the text passes as is. */
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            return str;
        }
    }
}
