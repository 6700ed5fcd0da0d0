using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;

using System.Collections.Generic;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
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
        protected const string FILENAME_EXTENSION_TOKEN = "dat";

        /// <summary>
        /// Creates a new instance of the serializer.
        /// </summary>
        public SerializerImpl()
        {
            SetCAPA(new BinaryStreamDataSerializerCapa());
        }

        #region Overrides of SERIALIZERIMPL

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        protected abstract FileStream OpenFile(string fileName);

        /// <summary>
        /// Creates a context instance.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether to close the stream when finish?</param>
        /// <returns><see cref="IDataContext"/> instance.</returns>
        protected abstract T CreateInstanceImpl(Stream stream, int nestedChilds, bool closeStream);

        /// <summary>
        /// Whether this serializer can resolve conflicts.
        /// </summary>
        public override bool CanResolveConflict
        {
            get { return false; }
        }

        protected override string GetBackendAddonToken
        {
            get { return ElmeNex.Serializers.FileSystem.Addons.BinaryStreamSerializerBackendAddon.BINARYSTREAM_TOKEN; }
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

            // If Stream exists
            if (parameters.TryGetValue(STREAM_TOKEN, out streamObject))
            {
                // Register as Stream
                stream = (Stream)streamObject;
                // Do not close the stream
                closeStream = false;
            }
            else
            {
                // Get filename
                string fileName = GetFileName(parameters);

                Core.Debug.Logger.LogInfo(Core.Debug.LogLevel.VERBOSE, "[BinaryStreamDataSerializer] CreateContextImp - About to open file: {0}", fileName);

                // Open file
                stream = OpenFile(fileName);
            }
            // return the instance for that one.
            return CreateInstanceImpl(stream, nestedChilds, closeStream);
        }

        /// <summary>
        /// Delete a context in the implementation.
        /// </summary>
        /// <param name="parameters">List of Delete Context parameters.</param>
        protected override bool DeleteContextImpl(Dictionary<string, object> parameters)
        {
            // Get filename
            string fileName = GetFileName(parameters);
            if (File.Exists(fileName))
            {
                Core.Debug.Logger.LogInfo(Core.Debug.LogLevel.VERBOSE, "[BinaryStreamDataSerializer] DeleteContextImp - About to delete file: {0}", fileName);

                // Delete the file
                File.Delete(fileName);
            }
            // The reader falls back to the writer's backup, so it goes too
            File.Delete(fileName + ".bak");

            return true;
        }

        /// <summary>
        /// Concatenate the file path.
        /// </summary>
        /// <param name="parameters">List of Create Context parameters.</param>
        /// <returns>The file name for the parameters.</returns>
        protected string GetFileName(Dictionary<string, object> parameters)
        {
            object filename;
            if (!parameters.TryGetValue(FILENAME_TOKEN, out filename))
                filename = string.Format("{0}.{1}", (string)parameters[SerializerImpl<T>.CONTEXT_TOKEN], FILENAME_EXTENSION_TOKEN);

            return Path.Combine(UnityEngine.Application.persistentDataPath, (string)filename);
        }

        #endregion
    }
}
