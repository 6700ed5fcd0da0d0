/*
 * Capability descriptor for the PlayFab serializer, passing false for both base capability flags.
 */
using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab
{
    public sealed class PlayfabDataSerializerCapa : DataSerializerCapa
    {
        public PlayfabDataSerializerCapa() : base(false, false)
        {
        }
    }
}
