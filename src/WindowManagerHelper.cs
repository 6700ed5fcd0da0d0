/*
 * Finds a descendant of a game object by exact name, including inactive descendants.
 */
using UnityEngine;
using DebugTools;

/// <summary>
/// Window manager helper.
/// </summary>
public static class WindowManagerHelper
{

    /// <summary>
    /// Finds the in hierarchy.
    /// </summary>
    /// <returns>The in hierarchy.</returns>
    /// <param name="gameObject">Game object.</param>
    /// <param name="name">Name.</param>
    public static GameObject FindInHierarchy(GameObject gameObject, string name)
    {
        // GetComponentsInChildren also returns the object's own transform, so the root itself can
        // match. The first match in that order wins, and null is returned when nothing matches.
        foreach (Transform t in gameObject.transform.GetComponentsInChildren<Transform>(true))
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
