/*
 * Utility helpers that return fixed values: Create gives null for any type, and IsBuildingPlayer
 * always reports false.
 */
namespace PrefabEvolution
{
    using System;
    using System.Linq.Expressions;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Various utility and extension methods.
    /// </summary>
    public static class Utils
    {
        public static T Create<T>() where T : class, new()
        {
            return null;
        }

        public static bool IsBuildingPlayer
        {
            get { return false; }
        }
        
    }
}
