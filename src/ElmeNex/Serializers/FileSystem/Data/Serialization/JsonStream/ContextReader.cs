using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    /// <summary>
    /// Default Context Reader class.
    /// </summary>
    public class ContextReader : DataContextReader
    {
        // Collection for helping in the reading process.
        private readonly Dictionary<string, object> m_readerHelper;

        // Buffer
        private Stream m_buffer;
        private readonly bool m_closeStream;

        // Reader
        private readonly Stack m_reader;

        // ****    CONSTRUCTOR    ****

        /// <summary>
        /// Properties constructor.
        /// </summary>
        /// <param name="buffer">Buffer to read from.</param>
        /// <param name="context">The context name.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether should close the Stream on close.</param>
        /// <param name="prettyPrint">Whether to use pretty print.</param>
        public ContextReader(Stream buffer, string context, int nestedChilds, bool closeStream, bool prettyPrint) : base(nestedChilds)
        {
            m_buffer = buffer;
            m_closeStream = closeStream;
            if (m_buffer.CanRead)
            {
                m_reader = new Stack();
                m_readerHelper = new JsonReader(m_buffer).Deserialize<Dictionary<string, object>>();
                m_reader.Push(m_readerHelper);
                BeginReadImpl(context);
            }
            else
                throw new InvalidOperationException("[JsonStreamDataContext] - Constructor: Can read from the buffer");
        }

        #region Overrides of DATACONTEXTREADER
        /// <summary>
        /// Returns whether supports random access.
        /// </summary>
        public override bool SupportRandomAccess
        {
            get { return true; }
        }

        /// <summary>
        /// Returns whether this instance is valid.
        /// </summary>
        public override bool IsValid
        {
            get { return m_reader.Count > 0; }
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
            get { return -1; }
            set { }
        }
        #endregion

        #region Overrides of DATACONTEXTREADER
        
        /// <summary>
        /// Reads the header token in the implementation.
        /// </summary>
        /// <returns>Header token in the implementation.</returns>
        protected override string ReadHeaderTokenImpl()
        {
            return ReadStringImp("ContextHeader");
        }

        /// <summary>
        /// Reads the context version in the implementation.
        /// </summary>
        /// <returns>Context version in the implementation.</returns>
        protected override uint ReadHeaderVersionImpl()
        {
            return ReadUIntImp("ContextVersion");
        }

        /// <summary>
        /// Reads the master version in the implementation.
        /// </summary>
        /// <returns>Master version in the implementation.</returns>
        protected override uint ReadMasterVersionImpl()
        {
            return ReadUIntImp("MasterVersion");
        }

        #endregion

        #region Overrides of DATASERIALIZERCONTEXT

        /// <summary>
        /// Begin to Read an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void BeginReadImpl(string nameInParent)
        {
            m_reader.Push(ReadItem(nameInParent));
        }

        /// <summary>
        /// End read an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void EndReadImpl(string nameInParent)
        {
            m_reader.Pop();
        }

        /// <summary>
        /// Close this instance in the implementation.
        /// </summary>
        protected override void CloseImp()
        {
            if (m_closeStream)
                m_buffer.Close();
        }

        /// <summary>
        /// Read an Byte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as Byte.</returns>
        protected override byte ReadByteImp(string key)
        {
            return Convert.ToByte(ReadItem(key));
        }

        /// <summary>
        /// Read an Byte Array.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as Byte Array.</returns>
        protected override byte[] ReadBytesImp(string key)
        {
            return StringToByteArray(Convert.ToString(ReadItem(key)));
        }

        /// <summary>
        /// Read an SByte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as SByte.</returns>
        protected override sbyte ReadSByteImp(string key)
        {
            return Convert.ToSByte(ReadItem(key));
        }

        /// <summary>
        /// Read an short.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as short.</returns>
        protected override short ReadShortImp(string key)
        {
            return Convert.ToInt16(ReadItem(key));
        }

        /// <summary>
        /// Read an ushort.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as ushort.</returns>
        protected override ushort ReadUShortImp(string key)
        {
            return Convert.ToUInt16(ReadItem(key));
        }

        /// <summary>
        /// Read an int.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as int.</returns>
        protected override int ReadIntImp(string key)
        {
            return Convert.ToInt32(ReadItem(key));
        }

        /// <summary>
        /// Read an uint.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as uint.</returns>
        protected override uint ReadUIntImp(string key)
        {
            return Convert.ToUInt32(ReadItem(key));
        }

        /// <summary>
        /// Read an long.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as long.</returns>
        protected override long ReadLongImp(string key)
        {
            return Convert.ToInt64(ReadItem(key));
        }

        /// <summary>
        /// Read an ulong.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as ulong.</returns>
        protected override ulong ReadULongImp(string key)
        {
            return Convert.ToUInt64(ReadItem(key));
        }

        /// <summary>
        /// Read an float.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as float.</returns>
        protected override float ReadFloatImp(string key)
        {
            return Convert.ToSingle(ReadItem(key));
        }

        /// <summary>
        /// Read an double.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as double.</returns>
        protected override double ReadDoubleImp(string key)
        {
            return Convert.ToDouble(ReadItem(key));
        }

        /// <summary>
        /// Read an bool.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as bool.</returns>
        protected override bool ReadBoolImp(string key)
        {
            return Convert.ToBoolean(ReadItem(key));
        }

        /// <summary>
        /// Read an char.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as char.</returns>
        protected override char ReadCharImp(string key)
        {
            return Convert.ToChar(ReadItem(key));
        }

        /// <summary>
        /// Read an string.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as string.</returns>
        protected override string ReadStringImp(string key)
        {
            return Convert.ToString(ReadItem(key));
        }

        /// <summary>
        /// Read an decimal.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as decimal.</returns>
        protected override decimal ReadDecimalImp(string key)
        {
            return Convert.ToDecimal(ReadItem(key));
        }

        /// <summary>
        /// Read an DateTime.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <returns>Item value as DateTime.</returns>
        protected override DateTime ReadDateTimeImp(string key)
        {
            return Convert.ToDateTime(ReadItem(key));
        }

        #endregion

        private object ReadItem(string key)
        {
            return (m_reader.Peek() as Dictionary<string, object>)[key];
        }
    }
}
