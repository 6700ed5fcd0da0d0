/*
 * Per-user save data for the PlayFab add-on, storing the player id and reporting the PlayFab
 * add-on token as its type.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Serializers.Playfab.Addons;

namespace ElmeNex.Serializers.Playfab.SaveGame
{
    [DataClass("PlayfabUSER", DataVersion.V0, DataVersion.V0)]
    public sealed class PlayfabAddonUserData : AddonUserData
    {
        public string AddonType
        {
            get { return PlayfabSerializerBackendAddon.PLAYFAB_TOKEN; }
        }

        public string PlayerID { get; set; }

        public PlayfabAddonUserData() : base()
        {
        }
    }
}
