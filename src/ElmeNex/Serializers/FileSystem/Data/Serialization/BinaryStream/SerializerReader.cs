using System.IO;
using System.Collections;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Implementation;
using ElmeNex.Core.Debug;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Binary Stream Serializer Reader class.
    /// </summary>
    public sealed class SerializerReader : SerializerImpl<DataContextReader>
    {
        private bool m_firstFile = true;

        #region Overrides of SerializerImpl<DataContextReader>

        /// <summary>
        /// Creates a context reader instance.
        /// </summary>
        /// <param name="stream">The Stream.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether to close the stream when finish?</param>
        /// <returns><see cref="DataContextReader"/> instance.</returns>
        protected override DataContextReader CreateInstanceImpl(Stream stream, int nestedChilds, bool closeStream)
        {
            return new ContextReader(stream, nestedChilds, closeStream);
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
                if (m_firstFile)
                {
                    m_firstFile = false;
                    this.ConflictData.LastUpdated = new FileInfo(fileName).LastWriteTimeUtc;
                }

                return File.Open(
                    fileName,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.ReadWrite);
            }
            else if (File.Exists(fileName + ".bak"))
            {
                if (m_firstFile)
                {
                    m_firstFile = false;
                    this.ConflictData.LastUpdated = new FileInfo(fileName + ".bak").LastWriteTimeUtc;
                }

                return File.Open(
                    fileName + ".bak",
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.ReadWrite);
            }

            throw new NoDataException("[BinaryStreamSerializerReader] - OpenFile: File does not exists!");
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
