/*
 * Configuration data class for the PlayFab add-on, adding a single UserID field to the shared
 * serializer add-on configuration.
 */
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Serializers.Playfab.Addons.Config
{
    [DataClass("PLAYFABCFG", DataVersion.V1, DataVersion.V1)]
    public sealed class PlayfabAddonConfig : SerializerAddonConfig
    {
        public string UserID;

        public PlayfabAddonConfig() : base()
        {
        }
    }
}
