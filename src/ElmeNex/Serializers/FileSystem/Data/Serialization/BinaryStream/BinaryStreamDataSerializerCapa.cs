/*
 * Capability set that each binary stream serializer and its addon create; both base constructor
 * flags are false.
 */
using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Default Serializer Capabilities
    /// </summary>
    public sealed class BinaryStreamDataSerializerCapa : DataSerializerCapa
    {
        public BinaryStreamDataSerializerCapa() : base(false, false)
        {
        }
    }
}
