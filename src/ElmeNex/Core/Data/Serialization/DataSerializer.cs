/*
 * Base of DataSerializerReader and DataSerializerWriter: holds the implementation (the back end),
 * its parameters and the named contexts opened on it. A context asked for by name is created on
 * first use with the serializer's parameters.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization
{
    public abstract class DataSerializer<C> where C : IDataContext
    {
        protected int m_contextLevel;
        protected Dictionary<string, C> m_contexts = new Dictionary<string, C>();
        protected DataSerializerImpl<C> m_Implementation;

        private Dictionary<string, object> m_parameters;
        private DataSerializerCapa m_capa;

        /// <summary>
        /// The capabilities set by the caller, else the implementation's own.
        /// </summary>
        public DataSerializerCapa CAPA
        {
            get { return m_capa ?? m_Implementation.CAPA; }
            set { m_capa = value; }
        }

        public DataSerializerImpl<C> Implementation
        {
            get { return m_Implementation; }
        }

        public void SetImplementation(DataSerializerImpl<C> implementation, Dictionary<string, object> parameters)
        {
            m_Implementation = implementation;
            m_parameters = parameters ?? new Dictionary<string, object>();
            m_Implementation.SetParameters(m_parameters);
        }

        public bool HasContext(string context)
        {
            return m_contexts.ContainsKey(context);
        }

        public C GetContext(string context)
        {
            C ret;
            return m_contexts.TryGetValue(context, out ret) ? ret : CreateContext(context, null);
        }

        /// <summary>
        /// A null parameter set means the serializer's own. A back end that cannot open the
        /// context yet returns null, which is not kept.
        /// </summary>
        public C CreateContext(string context, Dictionary<string, object> parameters)
        {
            C ret = m_Implementation.CreateContext(context, parameters ?? m_parameters, m_contextLevel);
            if (ret != null)
            {
                m_contexts[context] = ret;
            }
            return ret;
        }

        public void DeleteContext(string context)
        {
            m_Implementation.DeleteContext(context, m_parameters);
            m_contexts.Remove(context);
        }
    }
}
