/*
 * Font styles the Debugger gives a console line; standard and Default leave it plain.
 */
namespace DebugTools
{
    public enum LogStyle
    {
        standard = 0,
        Default,
        BOLD
    }
}
