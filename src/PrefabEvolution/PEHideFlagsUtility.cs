/// <summary>
/// Helper class for HideFlags UI
/// the rest of the unity functions are internal
/// </summary>
namespace PrefabEvolution
{
    using UnityEngine;

    internal static class PEHideFlagsUtility
    {
        /// <summary>
        /// Chooses between adding and removing by value, so one toggle can set or clear the given
        /// flags without touching the other bits.
        /// </summary>
        internal static void HideFlagsSet(this Object obj, HideFlags flags, bool value)
        {
            if (value)
            {
                obj.AddHideFlags(flags);
            }
            else
            {
                obj.RemoveHideFlags(flags);
            }
        }

        internal static void AddHideFlags(this Object obj, HideFlags flags)
        {
            // OR sets the given bits and keeps every bit that is already set.
            obj.hideFlags |= flags;
        }

        internal static void RemoveHideFlags(this Object obj, HideFlags flags)
        {
            // AND with the complement clears only the given bits; removing HideInHierarchy from
            // HideInHierarchy|NotEditable leaves NotEditable.
            obj.hideFlags &= ~flags;
        }
    }
}
