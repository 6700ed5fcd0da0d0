/*
 * Holds the player-data record exchanged with PlayFab: the saved text, its last update time and
 * the install id, which the reader copies into its conflict data.
 */
using ElmeNex.Core.Debug;
using ElmeNex.Serializers.Playfab.Addons.Data;
using ElmeNex.Core.Addons;
using ElmeNex.Core.App;
using ElmeNex.Core.Config;
using ElmeNex.Core.Utils;
using ElmeNex.Serializers.Playfab.Addons;
using ElmeNex.Serializers.Playfab.Config;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Serializers.Playfab.Utils
{
    public class PlayfabPlayerData
    {
        public string Data;

        public DateTime LastUpdated;

        public string InstallId;
    }
}
