using System.Collections.Generic;

using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Serializers.Dual.Addons;
using ElmeNex.Core.Data.Serialization.Conflict;

namespace ElmeNex.Serializers.Dual.Data.Serialization.Dual
{
    /// <summary>
    /// Implementation of default Implementation.
    /// </summary>
    public abstract class SerializerImpl<T> : DataSerializerImpl<T> where T : IDataContext
    {
        public const string SERIALIZERA_TOKEN = "ActivateSerializerA";
        public const string SERIALIZERB_TOKEN = "ActivateSerializerB";

        protected const string DATA_TOKEN = "Data";

        protected System.IO.MemoryStream m_stream;

        /// <summary>
        /// Creates a new instance of the dual serializer.
        /// </summary>
        public SerializerImpl()
        {
            DualSerializerBackendAddon backendAddon = m_backendAddon as DualSerializerBackendAddon;
            base.SetCAPA(new DualDataSerializerCapa() { CapaA = GameApp.Instance.GetOverrideCAPA(backendAddon.SerializerAName), CapaB = GameApp.Instance.GetOverrideCAPA(backendAddon.SerializerBName) });
        }

        #region Overrides of DATASERIALIZERIMPL<T>

        public override bool CanResolveConflict
        {
            get { return true; }
        }

        public ConflictData ConflictDataA { get; protected set; }

        public ConflictData ConflictDataB { get; protected set; }

        protected override string GetBackendAddonToken
        {
            get { return DualSerializerBackendAddon.DUALSERIALIZER_TOKEN; }
        }

        /// <summary>
        /// Set the Config in the implementation.
        /// </summary>
        protected override void SetParametersImpl()
        {
            DualSerializerBackendAddon backendAddon = m_backendAddon as DualSerializerBackendAddon;
            DualDataSerializerCapa currentCapa = base.CAPA as DualDataSerializerCapa;
            ConflictDataA = new ConflictData() { UseSerializer = (!m_parameters.ContainsKey(SERIALIZERA_TOKEN) || (bool)m_parameters[SERIALIZERA_TOKEN]), SerializerName = backendAddon.SerializerAName, Capa = currentCapa.CapaA };
            ConflictDataB = new ConflictData() { UseSerializer = (!m_parameters.ContainsKey(SERIALIZERB_TOKEN) || (bool)m_parameters[SERIALIZERB_TOKEN]), SerializerName = backendAddon.SerializerBName, Capa = currentCapa.CapaB };

            // Call Custom Method.
            CustomSetParametersImpl();
        }

        /// <summary>
        /// Gets a list of valid parameters for init in the implementation.
        /// </summary>
        /// <returns>List of valid parameters for init in the implementation.</returns>
        protected override List<string> GetValidCreateContextParametersImpl()
        {
            return new List<string>();
        }

        /// <summary>
        /// Set the Config in the implementation.
        /// </summary>
        protected abstract void CustomSetParametersImpl();

        /// <summary>
        /// Create a context in the implementation.
        /// </summary>
        /// <param name="parameters">List of Create Context parameters.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <returns>Context.</returns>
        protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds)
        {
            ConflictDataA.DefaultContext = ConflictDataB.DefaultContext = parameters[CONTEXT_TOKEN] as string;
            return CreateInstanceImpl(parameters[CONTEXT_TOKEN] as string);
        }

        /// <summary>
        /// Delete a context in the implementation.
        /// </summary>
        /// <param name="parameters">List of Delete Context parameters.</param>
        protected override bool DeleteContextImpl(Dictionary<string, object> parameters)
        {
            return true;
        }

        protected abstract T CreateInstanceImpl(string context);

        #endregion
    }
}
