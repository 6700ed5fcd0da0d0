using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

using ElmeNex.Core.Data.Serialization.Implementation;

namespace ElmeNex.Serializers.FileSystem.Data.Serialization.JsonStream
{
    /// <summary>
    /// Default Context Writer class.
    /// </summary>
    public class ContextWriter : DataContextWriter
    {
        // Collection for helping in the writing process.
        private readonly Dictionary<string, object> m_writerHelper;

        // Buffer
        private Stream m_buffer;
        private readonly bool m_closeStream;
        private readonly bool m_prettyPrint;

        // Writer
        private readonly Stack m_writer;

        // ****    CONSTRUCTOR    ****

        /// <summary>
        /// Properties constructor.
        /// </summary>
        /// <param name="buffer">Buffer to write in.</param>
        /// <param name="context">The context name.</param>
        /// <param name="nestedChilds">Nested child counter.</param>
        /// <param name="closeStream">Whether should close the Stream on close.</param>
        /// <param name="prettyPrint">Whether to use pretty print.</param>
        public ContextWriter(Stream buffer, string context, int nestedChilds, bool closeStream, bool prettyPrint) : base(nestedChilds)
        {
            m_buffer = buffer;
            m_closeStream = closeStream;
            m_prettyPrint = prettyPrint;
            if (m_buffer.CanWrite)
            {
                m_writer = new Stack();
                m_writerHelper = new Dictionary<string, object>(1);
                m_writer.Push(m_writerHelper);
                BeginWriteImpl(context);
            }
            else
                throw new InvalidOperationException("[JsonStreamDataContext] - Constructor: Can write to the buffer");
        }

        #region Overrides of DATACONTEXTWRITER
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
            get { return -1; }
            set { }
        }

        /// <summary>
        /// Stores pending data in to the output stream.
        /// </summary>
        public override void Flush()
        {
        }
        #endregion

        #region Overrides of DATACONTEXTWRITER
        
        /// <summary>
        /// Writes the header token in the implementation.
        /// </summary>
        /// <param name="TOKEN">The Token String.</param>
        protected override void WriteHeaderTokenImpl(string TOKEN)
        {
            WriteStringImp("ContextHeader", TOKEN);
        }

        /// <summary>
        /// Writes the context version in the implementation.
        /// </summary>
        /// <param name="version">The Version.</param>
        protected override void WriteHeaderVersionImpl(uint version)
        {
            WriteUIntImp("ContextVersion", version);
        }

        /// <summary>
        /// Writes the master version in the implementation.
        /// </summary>
        /// <param name="masterVersion">The Master Version.</param>
        protected override void WriteMasterVersionImpl(uint masterVersion)
        {
            WriteUIntImp("MasterVersion", masterVersion);
        }

        #endregion

        #region Overrides of DATASERIALIZERCONTEXT

        /// <summary>
        /// Begin to write an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void BeginWriteImpl(string nameInParent)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            AddItem(nameInParent, dictionary);
            m_writer.Push(dictionary);
        }

        /// <summary>
        /// End write an item in the implementation.
        /// </summary>
        /// <param name="nameInParent">The Name In Parent.</param>
        protected override void EndWriteImpl(string nameInParent)
        {
            m_writer.Pop();
        }

        /// <summary>
        /// Close this instance in the implementation.
        /// </summary>
        protected override void CloseImp()
        {
            JsonWriter writer = new JsonWriter(m_buffer);
            writer.Settings.PrettyPrint = m_prettyPrint;
            writer.Write(m_writerHelper);
            writer.TextWriter.Flush();
            m_buffer.Flush();
            if (m_closeStream)
                m_buffer.Close();
        }

        /// <summary>
        /// Write an Byte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as Byte.</param>
        protected override void WriteByteImp(string key, byte value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an Byte Array.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as Byte Array.</param>
        protected override void WriteBytesImp(string key, byte[] value)
        {
            AddItem(key, ByteArrayToString(value));
        }

        /// <summary>
        /// Write an SByte.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as SByte.</param>
        protected override void WriteSByteImp(string key, sbyte value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an short.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as short.</param>
        protected override void WriteShortImp(string key, short value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an ushort.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as ushort.</param>
        protected override void WriteUShortImp(string key, ushort value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an int.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as int.</param>
        protected override void WriteIntImp(string key, int value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an uint.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as uint.</param>
        protected override void WriteUIntImp(string key, uint value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an long.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as long.</param>
        protected override void WriteLongImp(string key, long value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an ulong.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as ulong.</param>
        protected override void WriteULongImp(string key, ulong value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an float.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as float.</param>
        protected override void WriteFloatImp(string key, float value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an double.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as double.</param>
        protected override void WriteDoubleImp(string key, double value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an bool.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as bool.</param>
        protected override void WriteBoolImp(string key, bool value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an char.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as char.</param>
        protected override void WriteCharImp(string key, char value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an string.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as string.</param>
        protected override void WriteStringImp(string key, string value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an decimal.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as decimal.</param>
        protected override void WriteDecimalImp(string key, decimal value)
        {
            AddItem(key, value);
        }

        /// <summary>
        /// Write an DateTime.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value as DateTime.</param>
        protected override void WriteDateTimeImp(string key, DateTime value)
        {
            AddItem(key, value);
        }

        #endregion

        private void AddItem(string key, object value)
        {
            (m_writer.Peek() as Dictionary<string, object>).Add(key, value);
        }
    }
}
