using System;
using System.IO;
using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Binary Stream Serializer Context Reader class.
    /// </summary>
    public class ContextReader : DataContextReader
    {
        //  ****    VARIABLES    ****

        // Buffer
        private Stream m_buffer;
        private readonly bool m_closeStream;

        // Reader
        private readonly BinaryReader m_reader;

        // ****    CONSTRUCTOR    ****

        /// <summary>
        /// Properties constructor.
        /// </summary>
        /// <param name="buffer">Buffer to read from.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="CloseStream">Whether should close the Stream on close.</param>
        public ContextReader(Stream buffer, int nestedChilds, bool CloseStream) : base(nestedChilds)
        {
            m_buffer = buffer;
            m_closeStream = CloseStream;
            if (buffer.CanRead)
                m_reader = new BinaryReader(m_buffer);
            else
                throw new InvalidOperationException("[BinaryStreamDataContext] - Constructor: Can read from the buffer");
        }

        #region Overrides of DATACONTEXTREADER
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

        #endregion

        #region Overrides of DATACONTEXTREADER

        /// <summary>
        /// Reads the header token in the implementation.
        /// </summary>
        /// <returns>Header token in the implementation.</returns>
        protected override string ReadHeaderTokenImpl()
        {
            return m_reader.ReadString();
        }

        /// <summary>
        /// Reads the context version in the implementation.
        /// </summary>
        /// <returns>Context version in the implementation.</returns>
        protected override uint ReadHeaderVersionImpl()
        {
            return m_reader.ReadUInt32();
        }

        /// <summary>
        /// Reads the master version in the implementation.
        /// </summary>
        /// <returns>Master version in the implementation.</returns>
        protected override uint ReadMasterVersionImpl()
        {
            return m_reader.ReadUInt32();
        }

        #endregion

        #region Overrides of DATASERIALIZERCONTEXT

        /// <summary>
        /// Begin to Read an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void BeginReadImpl(string nameInParent)
        {
        }

        /// <summary>
        /// End read an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void EndReadImpl(string nameInParent)
        {
        }

        /// <summary>
        /// Close this instance in the implementation.
        /// </summary>
        protected override void CloseImp()
        {
            if (m_closeStream)
            {
                m_reader.Close();
                m_buffer.Close();
            }
        }

        /// <summary>
        /// Read an Byte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as Byte.</returns>
        protected override byte ReadByteImp(string key)
        {
            return m_reader.ReadByte();
        }

        /// <summary>
        /// Read an Byte Array.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as Byte Array.</returns>
        protected override byte[] ReadBytesImp(string key)
        {
            int count = m_reader.ReadInt32();

            return m_reader.ReadBytes(count);
        }

        /// <summary>
        /// Read an SByte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as SByte.</returns>
        protected override sbyte ReadSByteImp(string key)
        {
            return m_reader.ReadSByte();
        }

        /// <summary>
        /// Read an short.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as short.</returns>
        protected override short ReadShortImp(string key)
        {
            return m_reader.ReadInt16();
        }

        /// <summary>
        /// Read an ushort.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as ushort.</returns>
        protected override ushort ReadUShortImp(string key)
        {
            return m_reader.ReadUInt16();
        }

        /// <summary>
        /// Read an int.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as int.</returns>
        protected override int ReadIntImp(string key)
        {
            return m_reader.ReadInt32();
        }

        /// <summary>
        /// Read an uint.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as uint.</returns>
        protected override uint ReadUIntImp(string key)
        {
            return m_reader.ReadUInt32();
        }

        /// <summary>
        /// Read an long.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as long.</returns>
        protected override long ReadLongImp(string key)
        {
            return m_reader.ReadInt64();
        }

        /// <summary>
        /// Read an ulong.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as ulong.</returns>
        protected override ulong ReadULongImp(string key)
        {
            return m_reader.ReadUInt64();
        }

        /// <summary>
        /// Read an float.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as float.</returns>
        protected override float ReadFloatImp(string key)
        {
            return m_reader.ReadSingle();
        }

        /// <summary>
        /// Read an double.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as double.</returns>
        protected override double ReadDoubleImp(string key)
        {
            return m_reader.ReadDouble();
        }

        /// <summary>
        /// Read an bool.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as bool.</returns>
        protected override bool ReadBoolImp(string key)
        {
            return m_reader.ReadBoolean();
        }

        /// <summary>
        /// Read an char.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as char.</returns>
        protected override char ReadCharImp(string key)
        {
            return m_reader.ReadChar();
        }

        /// <summary>
        /// Read an string.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as string.</returns>
        protected override string ReadStringImp(string key)
        {
            return m_reader.ReadString();
        }

        /// <summary>
        /// Read an decimal.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as decimal.</returns>
        protected override decimal ReadDecimalImp(string key)
        {
            return m_reader.ReadDecimal();
        }

        /// <summary>
        /// Read an DateTime.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as DateTime.</returns>
        protected override DateTime ReadDateTimeImp(string key)
        {
            return DateTime.FromBinary(m_reader.ReadInt64());
        }

        #endregion
    }
}
