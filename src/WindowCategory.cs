/*
 * Which windows a memory strategy preloads or keeps: none, the window's specific list, the windows
 * connected to it, or all of them.
 */
public enum WindowCategory
{
    None,
    Specific,
    Connected,
    All
}
