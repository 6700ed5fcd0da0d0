/*
 * Base of the back ends' context writers: the typed writes of IDataContextWriter over the back
 * end's Write*Imp calls, and the master header that opens each top-level write. A null string is
 * written as an empty one; ShortGuids are stored as strings, crypted values as their serialized
 * bytes.
 */
using System;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.Data.Serialization.Implementation
{
    /// <summary>
    /// Each Write here matches a Read in DataContextReader through the same Imp kind, so changing
    /// how a type is stored means changing both classes.
    /// </summary>
    public abstract class DataContextWriter : IDataContextWriter
    {
        /// <summary>
        /// DataContextReader.ReadMasterHeader rejects any header whose versions are greater than
        /// its own constants, so raising either number makes new saves unreadable by code that
        /// still has the old value.
        /// </summary>
        public const string HEADER_TOKEN = "DataContext";
        public const uint CONTEXT_VERSION = 1;
        public const uint MASTER_VERSION = 1;

        /// <summary>
        /// The constructor sets this once for subclasses; this base class does not read it.
        /// </summary>
        protected readonly int m_nestedChilds;

        protected DataContextWriter(int nestedChilds)
        {
            m_nestedChilds = nestedChilds;
        }

        /// <summary>
        /// Unlike the reader, nothing in this base class branches on this value; it only reports it
        /// to callers.
        /// </summary>
        public abstract bool SupportRandomAccess { get; }
        public abstract bool IsValid { get; }
        public abstract bool CanBeClosed { get; }
        public abstract long Position { get; set; }

        public abstract void Flush();

        /// <summary>
        /// The header is written as token, context version, then master version, and
        /// ReadMasterHeader reads it back in the same order.
        /// </summary>
        public virtual void WriteMasterHeader()
        {
            WriteHeaderTokenImpl(HEADER_TOKEN);
            WriteHeaderVersionImpl(CONTEXT_VERSION);
            WriteMasterVersionImpl(MASTER_VERSION);
        }

        public void BeginWrite(string nameInParent) { BeginWriteImpl(nameInParent); }
        public void EndWrite(string nameInParent) { EndWriteImpl(nameInParent); }
        /// <summary>
        /// Close only forwards to CloseImp and does not check CanBeClosed itself, so callers that
        /// care must check it first.
        /// </summary>
        public void Close() { CloseImp(); }

        public void WriteByte(string key, byte value) { WriteByteImp(key, value); }
        /// <summary>
        /// A null array is written as an empty one, so reading it back gives zero bytes rather than
        /// null.
        /// </summary>
        public void WriteBytes(string key, byte[] value) { WriteBytesImp(key, value ?? new byte[0]); }
        public void WriteSByte(string key, sbyte value) { WriteSByteImp(key, value); }
        public void WriteShort(string key, short value) { WriteShortImp(key, value); }
        public void WriteUShort(string key, ushort value) { WriteUShortImp(key, value); }
        public void WriteInt(string key, int value) { WriteIntImp(key, value); }
        public void WriteUInt(string key, uint value) { WriteUIntImp(key, value); }
        public void WriteLong(string key, long value) { WriteLongImp(key, value); }
        public void WriteULong(string key, ulong value) { WriteULongImp(key, value); }
        public void WriteFloat(string key, float value) { WriteFloatImp(key, value); }
        public void WriteDouble(string key, double value) { WriteDoubleImp(key, value); }
        public void WriteBool(string key, bool value) { WriteBoolImp(key, value); }
        public void WriteChar(string key, char value) { WriteCharImp(key, value); }
        /// <summary>
        /// Null is written as an empty string, so the two cannot be told apart once read.
        /// </summary>
        public void WriteString(string key, string value) { WriteStringImp(key, value ?? string.Empty); }
        public void WriteDecimal(string key, decimal value) { WriteDecimalImp(key, value); }
        public void WriteDateTime(string key, DateTime value) { WriteDateTimeImp(key, value); }
        /// <summary>
        /// The ShortGuid goes through the string path as its ToString text, which
        /// DataContextReader.ReadShortGuid parses back.
        /// </summary>
        public void WriteShortGuid(string key, ShortGuid value) { WriteStringImp(key, value.ToString()); }
        /// <summary>
        /// ICryptedData.ObjectToByteArray serializes the value to bytes, which go through the byte
        /// path, so the back end treats them as any other byte array.
        /// </summary>
        public void WriteCryptedData(string key, ICryptedData value) { WriteBytesImp(key, ICryptedData.ObjectToByteArray(value)); }

        protected abstract void WriteHeaderTokenImpl(string TOKEN);
        protected abstract void WriteHeaderVersionImpl(uint version);
        protected abstract void WriteMasterVersionImpl(uint masterVersion);
        protected abstract void BeginWriteImpl(string nameInParent);
        protected abstract void EndWriteImpl(string nameInParent);
        protected abstract void CloseImp();
        protected abstract void WriteByteImp(string key, byte value);
        protected abstract void WriteBytesImp(string key, byte[] value);
        protected abstract void WriteSByteImp(string key, sbyte value);
        protected abstract void WriteShortImp(string key, short value);
        protected abstract void WriteUShortImp(string key, ushort value);
        protected abstract void WriteIntImp(string key, int value);
        protected abstract void WriteUIntImp(string key, uint value);
        protected abstract void WriteLongImp(string key, long value);
        protected abstract void WriteULongImp(string key, ulong value);
        protected abstract void WriteFloatImp(string key, float value);
        protected abstract void WriteDoubleImp(string key, double value);
        protected abstract void WriteBoolImp(string key, bool value);
        protected abstract void WriteCharImp(string key, char value);
        protected abstract void WriteStringImp(string key, string value);
        protected abstract void WriteDecimalImp(string key, decimal value);
        protected abstract void WriteDateTimeImp(string key, DateTime value);

        /// <summary>
        /// This Base64 encoding lets back ends hold bytes as text and is the inverse of
        /// DataContextReader.StringToByteArray: the bytes 1, 2, 3 become "AQID", and every 3 bytes
        /// give 4 characters.
        /// </summary>
        protected static string ByteArrayToString(byte[] value)
        {
            return Convert.ToBase64String(value);
        }
    }
}
