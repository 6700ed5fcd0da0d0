using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;

using System.Collections.Generic;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    /// <summary>
    /// Implementation of default Implementation.
    /// </summary>
    public abstract class SerializerImpl<T> : DataSerializerImpl<T> where T : IDataContext
    {
        /// <summary>
        /// Parameter "Stream" token.
        /// </summary>
        protected const string STREAM_TOKEN = "stream";
        /// <summary>
        /// Parameter "fileName" token.
        /// </summary>
        protected const string FILENAME_TOKEN = "fileName";
        /// <summary>
        /// Extension name.
        /// </summary>
        protected const string FILENAME_EXTENSION_TOKEN = "json";

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        protected abstract FileStream OpenFile(string fileName);

        /// <summary>
        /// Creates a context instance.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="context">The context name.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether to close the stream when finish?</param>
        /// <param name="prettyPrint">Whether to use pretty print.</param>
        /// <returns><see cref="IDataContext"/> instance.</returns>
        protected abstract T CreateInstanceImpl(Stream stream, string context, int nestedChilds, bool closeStream, bool prettyPrint);

        /// <summary>
        /// Creates a new instance of the serializer.
        /// </summary>
        public SerializerImpl()
        {
            SetCAPA(new JsonStreamDataSerializerCapa());
        }

        #region Overrides of SERIALIZERIMPL

        /// <summary>
        /// Whether this serializer can resolve conflicts.
        /// </summary>
        public override bool CanResolveConflict
        {
            get { return false; }
        }

        protected override string GetBackendAddonToken
        {
            get { return ElmeNex.Serializers.FileSystem.Addons.JsonStreamSerializerBackendAddon.JSONSTREAM_TOKEN; }
        }

        /// <summary>
        /// Gets a list of valid parameters for init in the implementation.
        /// </summary>
        /// <returns>List of valid parameters for init in the implementation.</returns>
        protected override List<string> GetValidCreateContextParametersImpl()
        {
            return new List<string>() { STREAM_TOKEN, FILENAME_TOKEN };
        }

        /// <summary>
        /// Set the Config in the implementation.
        /// </summary>
        protected override void SetParametersImpl()
        {
        }

        /// <summary>
        /// Create a context in the implementation.
        /// </summary>
        /// <param name="parameters">List of Create Context parameters.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <returns>Context.</returns>
        protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds)
        {
            // Stream object
            Stream stream;
            object streamObject;
            bool closeStream = true;
            bool prettyPrint = true;

            // If Stream exists
            if (parameters.TryGetValue(STREAM_TOKEN, out streamObject))
            {
                // Register as Stream
                stream = (Stream)streamObject;
                // Do not close the stream
                closeStream = false;
                // Do not use pretty print
                prettyPrint = false;
            }
            else
            {
                // Concatenate file path
                string fileName = Path.Combine(UnityEngine.Application.persistentDataPath, (string)parameters[FILENAME_TOKEN]);
                // Open file
                stream = OpenFile(fileName);
            }
            // return the instance for that one.
            return CreateInstanceImpl(stream, (string)parameters[CONTEXT_TOKEN], nestedChilds, closeStream, prettyPrint);
        }

        /// <summary>
        /// Delete a context in the implementation.
        /// </summary>
        /// <param name="parameters">List of Delete Context parameters.</param>
        protected override bool DeleteContextImpl(Dictionary<string, object> parameters)
        {
            // Get filename
            object fileNameObject;
            if (!parameters.TryGetValue(FILENAME_TOKEN, out fileNameObject))
                return false;
            string fileName = (string)fileNameObject;

            // Concatenate file path
            fileName = Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
            if (File.Exists(fileName))
                // Delete the file
                File.Delete(fileName);

            return true;
        }


        #endregion
    }
}
