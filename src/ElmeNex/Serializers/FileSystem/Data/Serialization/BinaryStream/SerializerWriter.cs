using System.IO;
using System.Collections;
using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Binary Stream Serializer Writer class.
    /// </summary>
    public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
    {
        #region Overrides of SerializerImpl<DataContextWriter>

        /// <summary>
        /// Creates a context writer instance.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether to close the stream when finish?</param>
        /// <returns><see cref="DataContextWriter"/> instance.</returns>
        protected override DataContextWriter CreateInstanceImpl(Stream stream, int nestedChilds, bool closeStream)
        {
            return new ContextWriter(stream, nestedChilds, closeStream);
        }

        /// <summary>
        /// Open the file as a Stream
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns><see cref="Stream"/></returns>
        protected override FileStream OpenFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Copy(fileName, fileName + ".bak", true);

                return File.Open(
                    fileName,
                    FileMode.Truncate,
                    FileAccess.Write,
                    FileShare.ReadWrite);
            }

            return File.Open(
                fileName,
                FileMode.Create,
                FileAccess.Write,
                FileShare.ReadWrite);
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
