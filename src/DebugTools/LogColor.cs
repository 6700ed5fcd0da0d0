/*
 * Colours the Debugger gives a console line; none leaves the line uncoloured.
 */
namespace DebugTools
{
    public enum LogColor
    {
        none = 0,
        white,
        White,
        BLUE,
        GREEN,
        DARK_GREY,
        Cyan,
        Purple,
        Violeta,
        Yellow
    }
}
