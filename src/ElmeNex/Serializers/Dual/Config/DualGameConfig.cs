/*
 * ScriptableObject holding two serializer names as plain strings for the dual save setup.
 */
using UnityEngine;

namespace ElmeNex.Serializers.Dual.Config
{
    public sealed class DualGameConfig : ScriptableObject
    {
        public string SerializerA;
        public string SerializerB;

        public DualGameConfig()
        {
        }
    }
}
