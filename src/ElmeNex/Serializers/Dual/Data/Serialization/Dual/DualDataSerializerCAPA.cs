/*
 * Capability object carrying one capability per backend; SerializerWriter hands CapaA or CapaB to
 * each writer by name.
 */
using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Serializers.Dual.Data.Serialization.Dual
{
    public sealed class DualDataSerializerCapa : DataSerializerCapa
    {
        public DataSerializerCapa CapaA;
        public DataSerializerCapa CapaB;

        public DualDataSerializerCapa() : base(false, false)
        {
        }
    }
}
