/*
 * Extends Transform to destroy all of its children; each child is unparented first because Destroy
 * is deferred, and only unparenting lowers childCount so the loop can end.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void DestroyChildren(this Transform t)
    {
        bool playing = Application.isPlaying;

        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.SetParent(null);
            GameObject.Destroy(child.gameObject);
        }
    }
}
