using System.Collections;
using UnityEngine;

using ElmeNex.Core.Addons;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Serializers.FileSystem.Addons.Config;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream;

namespace ElmeNex.Serializers.FileSystem.Addons
{
    /// <summary>
    /// Json Stream Serializer Addon class.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class JsonStreamSerializerBackendAddon : SerializerBackendAddon
    {
        //  ****    PROPERTIES    ****

        public static string JSONSTREAM_TOKEN = "JsonStream";

        #region Implementation of ADDONMODULE

        /// <summary>
        /// Creates the addon config.
        /// </summary>
        /// <returns>The addon config.</returns>
        protected override AddonConfig CreateAddonConfig()
        {
            return new JsonStreamSerializerAddonConfig();
        }
        #endregion

        #region From MonoBehaviour

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        protected override void AwakeImpl()
        {
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>Enumerator for Coroutine.</returns>
        protected override IEnumerator InitializeImpl()
        {
            yield return StartCoroutine(base.InitializeImpl());

            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));

            IsInitialized = true;
        }

        /// <summary>
        /// Deinitializes this instance.
        /// </summary>
        protected override void DeinitializedImpl()
        {
            DataSerializerFactory.UnRegisterReader(typeof(SerializerReader));
            DataSerializerFactory.UnRegisterWriter(typeof(SerializerWriter));
        }

        #endregion

        #region Overrides of ADDON

        /// <summary>
        /// Creates the override capabilities.
        /// </summary>
        /// <returns><see cref="DataSerializerCapa"/> of this instance.</returns>
        protected override DataSerializerCapa CreateOverrideCapaImpl()
        {
            return new JsonStreamDataSerializerCapa();
        }

        #endregion
    }
}
