/*
 * What the window manager does with a popup request it can't show now: drop it or queue it.
 */
public enum NavigationAction
{
    Discard,
    Enqueue
}
