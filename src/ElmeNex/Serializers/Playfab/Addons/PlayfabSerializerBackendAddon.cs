/*
 * Provides a PlayFab-backed serializer addon. On awake it creates a PlayfabHelper. Its initialize
 * coroutine first runs the base initialization, then requires Config, sets PlayFabSettings.TitleId
 * to the title ID for the current environment, registers the PlayFab user data type and marks the
 * addon initialized. It also supplies its own addon config and data serializer capability objects
 * to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Addons;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Serializers.FileSystem.Addons;
using ElmeNex.Serializers.Playfab.Addons.Config;
using ElmeNex.Serializers.Playfab.Config;
using ElmeNex.Serializers.Playfab.Data.Serialization.Playfab;
using ElmeNex.Serializers.Playfab.SaveGame;
using ElmeNex.Serializers.Playfab.Utils;
using PlayFab;
using UnityEngine;

#pragma warning disable 618

namespace ElmeNex.Serializers.Playfab.Addons
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(JsonStreamSerializerBackendAddon))]
    public sealed class PlayfabSerializerBackendAddon : SerializerBackendAddon
    {
        public static string PLAYFAB_TOKEN = "Playfab";

        public PlayfabGameConfig Config;

        /// <summary>
        /// Both keys are read from Config for the current environment on every access, so they
        /// throw a NullReferenceException while Config is unassigned.
        /// </summary>
        public string DeveloperSecretKey { get { return Config.DeveloperSecretKey(GetCurrentEnvironment); } }
        public string TitleID { get { return Config.TitleID(GetCurrentEnvironment); } }
        public PlayfabHelper PlayfabHelper { get; private set; }

        protected override void AwakeImpl()
        {
            PlayfabHelper = new PlayfabHelper();
        }

        protected override AddonConfig CreateAddonConfig()
        {
            return new PlayfabAddonConfig();
        }

        protected override IEnumerator InitializeImpl()
        {
            // The base initialization must finish before any PlayFab setting is touched.
            yield return StartCoroutine(base.InitializeImpl());

            // A missing Config aborts with an exception, so IsInitialized is never set.
            if (Config == null)
                throw new System.Exception("[PlayfabSerializerBackendAddon] - InitializeImpl : WARNING!! - Unable to grab the Config!");

            PlayFabSettings.TitleId = TitleID;

            PlugableUserData.RegisterAddonUserData(typeof (PlayfabAddonUserData));

            IsInitialized = true;
        }

        protected override void DeinitializedImpl()
        {
        }


        protected override DataSerializerCapa CreateOverrideCapaImpl()
        {
            return new PlayfabDataSerializerCapa();
        }
    }
}

#pragma warning restore 618
