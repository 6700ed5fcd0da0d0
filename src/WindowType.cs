/*
 * The two kinds of window: navigation windows (kept in the history) and popups (stacked on top).
 */
public enum WindowType
{
    Navigation,
    Popup
}
