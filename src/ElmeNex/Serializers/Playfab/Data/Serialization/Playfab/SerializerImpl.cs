/*
 * Serves as a base for serializers whose contexts are built over one MemoryStream with PrettyPrint
 * off. It pins those creation parameters, reports PLAYFAB_TOKEN as its backend token, offers no
 * conflict resolution and treats deletion as always succeeding. Derived classes only supply
 * CreateInstanceImpl, which receives the context name and the adjusted parameter dictionary.
 */
using System.IO;
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Serializers.Playfab.Addons;

namespace ElmeNex.Serializers.Playfab.Data.Serialization.Playfab {
    public abstract class SerializerImpl<T> : DataSerializerImpl<T> where T : IDataContext {

        /// <summary>
        /// The stream handed to every context created here; its current reference is read on each
        /// CreateContextImpl call.
        /// </summary>
        protected MemoryStream m_stream;

        public SerializerImpl() {
            SetCAPA (new PlayfabDataSerializerCapa ());
        }

        public override bool CanResolveConflict {
            get {
                return false;
            }
        }

        protected override string GetBackendAddonToken {
            get {
                return PlayfabSerializerBackendAddon.PLAYFAB_TOKEN;	
            }
        }

        protected override List<string> GetValidCreateContextParametersImpl() {
            return new List<string>();
        }


        /// <summary>
        /// Caller parameters are overwritten rather than merged: "stream" always becomes m_stream
        /// and "PrettyPrint" always becomes false, even if the caller set them. The passed
        /// dictionary is changed in place, and that includes the removal of CONTEXT_TOKEN below.
        /// </summary>
        protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds) {
            if (parameters == null) {
                parameters = new Dictionary<string, object>()  { {"stream", m_stream},{"PrettyPrint", false} };
            } else {
                if (parameters.ContainsKey ("stream")) {
                    parameters ["stream"] = m_stream;
                } else {
                    parameters.Add ("stream", m_stream);				
                }
                if (parameters.ContainsKey ("PrettyPrint")) {
                    parameters ["PrettyPrint"] = false;
                } else {
                    parameters.Add ("PrettyPrint", false);				
                }
            }

            // CONTEXT_TOKEN must be present, or the dictionary indexer throws
            // KeyNotFoundException. A value that is not a string becomes a null context name.
            string context = parameters [CONTEXT_TOKEN] as string;
            parameters.Remove (CONTEXT_TOKEN);

            return CreateInstanceImpl (context, parameters);
        }

        protected override bool DeleteContextImpl (Dictionary<string, object> parameters) {
            return true;
        }

        protected abstract T CreateInstanceImpl (string context, Dictionary<string, object> parameters);

    }
}
