/*
 * Base of every back end (BinaryStream, JsonStream, Dual, ...): finds its backend addon by token,
 * keeps its parameters, capabilities and conflict data, and opens and deletes named contexts,
 * passing the context name to the back end under CONTEXT_TOKEN.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Data.Serialization.Conflict;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;

namespace ElmeNex.Core.Data.Serialization.Implementation
{
    public abstract class DataSerializerImpl<T> where T : IDataContext
    {
        /// <summary>
        /// Key under which CreateContext and DeleteContext put the context name into the parameters
        /// they pass to the back end. It replaces any value the caller gave for that key.
        /// </summary>
        public const string CONTEXT_TOKEN = "context";

        protected IBackendAddon m_backendAddon;
        protected Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public DataSerializerCapa CAPA { get; private set; }

        public ConflictData ConflictData { get; private set; }

        /// <summary>
        /// The backend addon and the install id are looked up only when a GameApp instance exists.
        /// Without one, m_backendAddon stays null and InstallId is left unset. The token comes from
        /// the derived override while the base is still being built.
        /// </summary>
        protected DataSerializerImpl()
        {
            ConflictData = new ConflictData { UseSerializer = true, SerializerName = GetBackendAddonToken };
            if (GameApp.IsInstanceValid)
            {
                GameApp app = GameApp.Instance;
                m_backendAddon = app.GetAddon<IBackendAddon>(GetBackendAddonToken);
                ConflictData.InstallId = app.AppConfig != null ? app.AppConfig.InstallID : null;
            }
        }

        public abstract bool CanResolveConflict { get; }

        protected abstract string GetBackendAddonToken { get; }

        /// <summary>
        /// Copies the given dictionary, so later changes by the caller don't reach m_parameters,
        /// then lets the back end read the new set.
        /// </summary>
        public void SetParameters(Dictionary<string, object> parameters)
        {
            m_parameters = new Dictionary<string, object>(parameters);
            SetParametersImpl();
        }

        /// <summary>
        /// Example: parameters {"path", "foo"} with valid keys ["path"] log "foo" once at verbose
        /// level. All three keys, "context" included, still go to CreateContextImpl; unknown keys
        /// are reported, never removed.
        /// </summary>
        public T CreateContext(string context, Dictionary<string, object> parameters, int nestedChilds)
        {
            // Working on a copy keeps the caller's dictionary free of the context entry.
            Dictionary<string, object> contextParameters = new Dictionary<string, object>(parameters);
            contextParameters[CONTEXT_TOKEN] = context;

            List<string> valid = GetValidCreateContextParametersImpl();
            foreach (string key in contextParameters.Keys.Where(k => k != CONTEXT_TOKEN && !valid.Contains(k)))
            {
                Logger.LogInfo(LogLevel.VERBOSE, "[DataSerializerImpl] - CreateContext: parameter {0} is not one of {1}", key, GetBackendAddonToken);
            }

            return CreateContextImpl(contextParameters, nestedChilds);
        }

        /// <summary>
        /// Unlike CreateContext, keys are not checked against the valid list here.
        /// </summary>
        public bool DeleteContext(string context, Dictionary<string, object> parameters)
        {
            Dictionary<string, object> contextParameters = new Dictionary<string, object>(parameters);
            contextParameters[CONTEXT_TOKEN] = context;
            return DeleteContextImpl(contextParameters);
        }

        public abstract IEnumerator Close();

        /// <summary>
        /// CAPA stays null until a derived back end calls this.
        /// </summary>
        protected void SetCAPA(DataSerializerCapa capa)
        {
            CAPA = capa;
        }

        protected abstract void SetParametersImpl();

        protected abstract List<string> GetValidCreateContextParametersImpl();

        protected abstract T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds);

        protected abstract bool DeleteContextImpl(Dictionary<string, object> parameters);
    }
}
