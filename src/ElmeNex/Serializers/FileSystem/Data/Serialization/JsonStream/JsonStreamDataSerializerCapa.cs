/*
 * Capability set that JSON stream serializers and their addon create; both base flags are false.
 */
using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    public sealed class JsonStreamDataSerializerCapa : DataSerializerCapa
    {
        public JsonStreamDataSerializerCapa() : base(false, false)
        {
        }
    }
}
