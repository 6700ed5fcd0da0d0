/*
 * Base for the JSON stream serializers. It opens a JSON context on either a stream the caller
 * supplies or a file under the app's persistent data folder. CreateContextImpl chooses the source,
 * reads an optional pretty-print flag, and passes the stream to the subclass's CreateInstanceImpl,
 * together with whether the context must close it. DeleteContextImpl makes the same choice,
 * replacing a supplied stream with an empty MemoryStream or deleting the file. Both go through
 * GetFileName, so a context maps to the same path when it is created and when it is deleted.
 */
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;
using ElmeNex.Serializers.FileSystem.Addons;
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    /// <summary>
    /// Subclasses supply only how a file is opened and how a context object is built from a stream;
    /// the capability object is set once in the constructor.
    /// </summary>
    public abstract class SerializerImpl<T> : DataSerializerImpl<T> where T : IDataContext
    {
        protected const string STREAM_TOKEN = "stream";

        protected const string FILENAME_TOKEN = "fileName";
        protected const string PRETTYPRINT_TOKEN = "PrettyPrint";

        protected const string FILENAME_EXTENSION_TOKEN = "json";

        public SerializerImpl()
        {
            SetCAPA(new JsonStreamDataSerializerCapa());
        }


        #region virtual methods

        public override bool CanResolveConflict
        {
            get { return false; }
        }

        protected override string GetBackendAddonToken
        {
            get { return JsonStreamSerializerBackendAddon.JSONSTREAM_TOKEN; }
        }

        /// <summary>
        /// Only the stream and file name keys are reported here; PrettyPrint is read in
        /// CreateContextImpl without being listed.
        /// </summary>
        protected override List<string> GetValidCreateContextParametersImpl()
        {
            var lParametersNames = new List<string>()
            {
                STREAM_TOKEN,
                FILENAME_TOKEN,
            };

            return lParametersNames;
        }

        protected override void SetParametersImpl()
        {
        }

        /// <summary>
        /// A supplied stream takes precedence over any file name, so parameters holding both
        /// "stream" and "fileName" never touch the disk.
        /// </summary>
        protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds)
        {
            Stream lStream;
            var lCloseStream = true;
            object lStreamObj;
            if (parameters.TryGetValue(STREAM_TOKEN, out lStreamObj))
            {
                lStream = (Stream)lStreamObj;

                // The caller owns a supplied stream, so the context is told not to close it;
                // streams this method opened itself are closed by the context.
                lCloseStream = false;
            }
            else
            {
                var currFileName = GetFileName(parameters);

                Logger.LogInfo(LogLevel.VERBOSE, "[JsonStreamDataSerializer] CreateContextImp - About to open file: {0}", currFileName);

                lStream = OpenFile(currFileName);
            }

            // Pretty printing defaults to on when the PrettyPrint key is absent; the cast throws
            // if the value is not a bool.
            bool prettyPrint = true;
            if (parameters.TryGetValue(PRETTYPRINT_TOKEN, out lStreamObj))
            {
                prettyPrint = (bool)lStreamObj;
            }

            // The parameters must hold CONTEXT_TOKEN, or the indexer throws KeyNotFoundException.
            return CreateInstanceImpl(lStream, (string)parameters[CONTEXT_TOKEN], nestedChilds, lCloseStream, prettyPrint);
        }


        protected override bool DeleteContextImpl(Dictionary<string, object> parameters)
        {
            if (parameters.ContainsKey(STREAM_TOKEN))
            {
                // The entry is replaced with a fresh empty MemoryStream, so later readers of this
                // dictionary see no data; the original stream object is left as it was.
                parameters[STREAM_TOKEN] = new MemoryStream();
            }
            else
            {
                var lFileName = GetFileName(parameters);

                // A missing file is not an error; the method returns true either way.
                if (File.Exists(lFileName))
                {
                    Logger.LogInfo(LogLevel.VERBOSE, "[JsonStreamDataSerializer] DeleteContextImp - About to delete file: {0}", lFileName);

                    File.Delete(lFileName);
                }
            }

            return true;
        }

        protected string GetFileName(Dictionary<string, object> parameters)
        {
            object lFileNameObj;

            if (!parameters.TryGetValue(FILENAME_TOKEN, out lFileNameObj))
            {
                // With no explicit name, the context name plus ".json" is used, so context
                // "player" maps to "player.json".
                lFileNameObj = string.Format("{0}.{1}", (string)parameters[CONTEXT_TOKEN], FILENAME_EXTENSION_TOKEN);
            }

            // Relative names resolve under Application.persistentDataPath; Path.Combine returns
            // the second part unchanged if it is already rooted.
            return Path.Combine(Application.persistentDataPath, (string)lFileNameObj);
        }

        #endregion

        #region abstract methods

        protected abstract FileStream OpenFile(string fileName);

        protected abstract T CreateInstanceImpl(Stream stream, string context, int nestedChilds, bool closeStream, bool prettyPrint);

        #endregion


    }
}
