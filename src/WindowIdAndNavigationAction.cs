/*
 * A serializable pair of a window id and a navigation action. Both are public fields, which Unity
 * serializes, and the constructor only assigns them.
 */
using System;
using UnityEngine;

[Serializable]
/// <summary>
/// Window identifier and navigation action.
/// </summary>
public class WindowIdAndNavigationAction
{
    /// <summary>
    /// Gets or sets the window identifier.
    /// </summary>
    /// <value>The window identifier.</value>
    public WindowId WindowId;

    /// <summary>
    /// Gets or sets the action.
    /// </summary>
    /// <value>The action.</value>
    public NavigationAction Action;

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowIdAndNavigationAction"/> class.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    /// <param name="action">Action.</param>
    public WindowIdAndNavigationAction(WindowId windowId, NavigationAction action)
    {
        WindowId = windowId;
        Action = action;
    }
}
