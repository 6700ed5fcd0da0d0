using System.IO;
using System.Collections;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    /// <summary>
    /// Json Stream Serializer Writer class.
    /// </summary>
    public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
    {
        #region Overrides of SerializerImpl<DataContextWriter>

        /// <summary>
        /// Creates a context writer instance.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="context">The context name.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether to close the stream when finish?</param>
        /// <param name="prettyPrint">Whether to use pretty print.</param>
        /// <returns><see cref="DataContextWriter"/> instance.</returns>
        protected override DataContextWriter CreateInstanceImpl(Stream stream, string context, int nestedChilds, bool closeStream, bool prettyPrint)
        {
            return new ContextWriter(stream, context, nestedChilds, closeStream, prettyPrint);
        }

        /// <summary>
        /// Open the file as a Stream
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns><see cref="Stream"/></returns>
        protected override FileStream OpenFile(string fileName)
        {
            return File.Open(
                fileName,
                File.Exists(fileName) ? FileMode.Truncate : FileMode.Create,
                FileAccess.Write);
        }

        #endregion

        #region Overrides of ADDONMODULE

        /// <summary>
        /// Close this instance.
        /// </summary>
        /// <returns>Enumerator for Coroutine.</returns>
        public override IEnumerator Close()
        {
            yield return null;
        }

        #endregion
    }
}
