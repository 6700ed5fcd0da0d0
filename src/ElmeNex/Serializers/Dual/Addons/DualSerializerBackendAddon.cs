/*
 * Unity addon that sets up the dual save backend. Once base initialization finishes, it registers
 * the dual reader and writer with the serializer factory, and on teardown it removes them. It also
 * names the two underlying serializers and builds the combined capability object that the writer
 * later splits by name.
 */
using System.Collections;

using UnityEngine;

using ElmeNex.Core.App;
using ElmeNex.Core.Addons;
using ElmeNex.Core.Debug;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Serialization;

using ElmeNex.Serializers.Dual.Config;
using ElmeNex.Serializers.Dual.Addons.Config;
using ElmeNex.Serializers.Dual.Data.Serialization.Dual;

namespace ElmeNex.Serializers.Dual.Addons
{
    [DisallowMultipleComponent]
    public sealed class DualSerializerBackendAddon : SerializerBackendAddon
    {
        public static string DUALSERIALIZER_TOKEN = "Dual";

        #region Member fields    
        /// <summary>
        /// These must match the names CreateDataSerializerWriter compares against; both also look
        /// up the override capabilities below.
        /// </summary>
        public string SerializerAName;
        public string SerializerBName;

        public DualGameConfig Config;
        #endregion

        #region Monobehaviour
        protected override void AwakeImpl()
        { }

        public override int Ring { get { return 1; } }
        #endregion

        protected override AddonConfig CreateAddonConfig()
        {
            return new DualAddonConfig();
        }

        protected override IEnumerator InitializeImpl()
        {
            // Registration and IsInitialized wait until the base coroutine completes.
            yield return StartCoroutine(base.InitializeImpl());

            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));

            IsInitialized = true;
        }
        protected override void DeinitializedImpl()
        {
            DataSerializerFactory.UnRegisterReader(typeof(SerializerReader));
            DataSerializerFactory.UnRegisterWriter(typeof(SerializerWriter));
        }

        #region Serializers CAPAS
        /// <summary>
        /// Pairs each named backend's override capability into one object, which the writer splits
        /// again when it picks CapaA or CapaB.
        /// </summary>
        protected override DataSerializerCapa CreateOverrideCapaImpl()
        {
            return new DualDataSerializerCapa()
            {
                CapaA = GameApp.Instance.GetOverrideCAPA(SerializerAName),
                CapaB = GameApp.Instance.GetOverrideCAPA(SerializerBName),
            };
        }
        #endregion
    }
}
