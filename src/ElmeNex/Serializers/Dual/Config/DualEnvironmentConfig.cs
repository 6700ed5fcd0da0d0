/*
 * Empty ScriptableObject with no fields or behaviour of its own.
 */
using UnityEngine;

namespace ElmeNex.Serializers.Dual.Config
{
    [System.Serializable]
    public sealed class DualEnvironmentConfig : ScriptableObject
    {
        public DualEnvironmentConfig()
        {
        }
    }
}
