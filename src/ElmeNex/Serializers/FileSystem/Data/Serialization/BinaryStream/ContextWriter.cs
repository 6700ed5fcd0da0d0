using System;
using System.IO;
using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Binary Stream Serializer Context Writer class.
    /// </summary>
    public class ContextWriter : DataContextWriter
    {
        //  ****    VARIABLES    ****

        // Buffer
        private Stream m_buffer;
        private readonly bool m_closeStream;

        // Writer
        private readonly BinaryWriter m_writer;

        // ****    CONSTRUCTOR    ****

        /// <summary>
        /// Properties constructor.
        /// </summary>
        /// <param name="buffer">Buffer to write in.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="CloseStream">Whether should close the Stream on close.</param>
        public ContextWriter(Stream buffer, int nestedChilds, bool CloseStream) : base(nestedChilds)
        {
            m_closeStream = CloseStream;
            m_buffer = buffer;
            if (buffer.CanWrite)
                m_writer = new BinaryWriter(m_buffer);
            else
                throw new InvalidOperationException("[BinaryStreamDataContext] - Constructor: Can write to the buffer");
        }

        #region Overrides of DATACONTEXTWRITER
        /// <summary>
        /// Returns whether supports random access.
        /// </summary>
        public override bool SupportRandomAccess
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether this instance is valid.
        /// </summary>
        public override bool IsValid
        {
            get { return m_buffer.Length > 0; }
        }

        /// <summary>
        /// Returns whether can be closed.
        /// </summary>
        public override bool CanBeClosed
        {
            get { return true; }
        }

        /// <summary>
        /// Position in the Context.
        /// </summary>
        public override long Position
        {
            get { return m_buffer.Position; }
            set { m_buffer.Position = value; }
        }

        /// <summary>
        /// Stores pending data in to the output stream.
        /// </summary>
        public override void Flush()
        {
            m_writer.Flush();
        }
        #endregion

        #region Overrides of DATACONTEXTWRITER
        
        /// <summary>
        /// Writes the header token in the implementation.
        /// </summary>
        /// <param name="TOKEN">The Token String.</param>
        protected override void WriteHeaderTokenImpl(string TOKEN)
        {
            m_writer.Write(TOKEN);
        }

        /// <summary>
        /// Writes the context version in the implementation.
        /// </summary>
        /// <param name="version">The Version.</param>
        protected override void WriteHeaderVersionImpl(uint version)
        {
            m_writer.Write(version);
        }

        /// <summary>
        /// Writes the master version in the implementation.
        /// </summary>
        /// <param name="masterVersion">The Master Version.</param>
        protected override void WriteMasterVersionImpl(uint masterVersion)
        {
            m_writer.Write(masterVersion);
        }

        #endregion

        #region Overrides of DATASERIALIZERCONTEXT

        /// <summary>
        /// Begin to write an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void BeginWriteImpl(string nameInParent)
        {
        }

        /// <summary>
        /// End write an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void EndWriteImpl(string nameInParent)
        {
        }

        /// <summary>
        /// Close this instance in the implementation.
        /// </summary>
        protected override void CloseImp()
        {
            if (m_closeStream)
            {
                m_writer.Close();
                m_buffer.Close();
            }
        }

        /// <summary>
        /// Write an Byte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as Byte.</param>
        protected override void WriteByteImp(string key, byte value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an Byte Array.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as Byte Array.</param>
        protected override void WriteBytesImp(string key, byte[] value)
        {
            m_writer.Write(value.Length);
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an SByte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as SByte.</param>
        protected override void WriteSByteImp(string key, sbyte value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an short.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as short.</param>
        protected override void WriteShortImp(string key, short value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an ushort.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as ushort.</param>
        protected override void WriteUShortImp(string key, ushort value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an int.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as int.</param>
        protected override void WriteIntImp(string key, int value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an uint.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as uint.</param>
        protected override void WriteUIntImp(string key, uint value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an long.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as long.</param>
        protected override void WriteLongImp(string key, long value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an ulong.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as ulong.</param>
        protected override void WriteULongImp(string key, ulong value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an float.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as float.</param>
        protected override void WriteFloatImp(string key, float value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an double.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as double.</param>
        protected override void WriteDoubleImp(string key, double value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an bool.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as bool.</param>
        protected override void WriteBoolImp(string key, bool value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an char.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as char.</param>
        protected override void WriteCharImp(string key, char value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an string.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as string.</param>
        protected override void WriteStringImp(string key, string value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an decimal.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as decimal.</param>
        protected override void WriteDecimalImp(string key, decimal value)
        {
            m_writer.Write(value);
        }

        /// <summary>
        /// Write an DateTime.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as DateTime.</param>
        protected override void WriteDateTimeImp(string key, DateTime value)
        {
            m_writer.Write(value.ToBinary());
        }

        #endregion
    }
}
