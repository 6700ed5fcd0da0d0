/*
 * Base of the back ends' context readers: the typed reads of IDataContextReader over the back
 * end's Read*Imp calls. A read with a default gives the default when a random-access context has
 * no such key. ShortGuids are stored as strings, crypted values as their serialized bytes.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;
using ElmeNex.Core.Utils;

namespace ElmeNex.Core.Data.Serialization.Implementation
{
    /// <summary>
    /// Each typed read has two forms. The plain one lets a missing key's error escape. The one with
    /// a default returns that default for a missing key, but only where SupportRandomAccess is
    /// true.
    /// </summary>
    public abstract class DataContextReader : IDataContextReader
    {
        /// <summary>
        /// The constructor sets this once for subclasses; this base class does not read it.
        /// </summary>
        protected readonly int m_nestedChilds;

        protected DataContextReader(int nestedChilds)
        {
            m_nestedChilds = nestedChilds;
        }

        /// <summary>
        /// This chooses how ReadOrDefault treats a missing key.
        /// </summary>
        public abstract bool SupportRandomAccess { get; }
        public abstract bool IsValid { get; }
        public abstract bool CanBeClosed { get; }
        public abstract long Position { get; set; }

        /// <summary>
        /// Reads the header DataContextWriter.WriteMasterHeader wrote; false when it is not one.
        /// </summary>
        public virtual bool ReadMasterHeader()
        {
            // The three reads follow the order in which WriteMasterHeader writes them, which a
            // sequential back end needs.
            string token = ReadHeaderTokenImpl();
            uint version = ReadHeaderVersionImpl();
            uint masterVersion = ReadMasterVersionImpl();

            // Equal or older versions pass and newer ones fail. With both constants at 1, a header
            // that says 2 for either version is rejected, as is any token other than HEADER_TOKEN.
            if (token != DataContextWriter.HEADER_TOKEN || version > DataContextWriter.CONTEXT_VERSION || masterVersion > DataContextWriter.MASTER_VERSION)
            {
                // A bad header is logged as an error and reported as false, not thrown, so the
                // caller decides whether to stop.
                Logger.LogError("[DataContextReader] - ReadMasterHeader: Unknown header {0} {1}.{2}", token, version, masterVersion);
                return false;
            }
            return true;
        }

        /// <summary>
        /// These only forward to the back end; DataContainerFactory.Deserialize calls them in a
        /// pair with the same name around each container.
        /// </summary>
        public void BeginRead(string nameInParent) { BeginReadImpl(nameInParent); }
        public void EndRead(string nameInParent) { EndReadImpl(nameInParent); }
        public void Close() { CloseImp(); }

        public byte ReadByte(string key) { return ReadByteImp(key); }
        /// <summary>
        /// Each overload with a default hands its own Imp read to ReadOrDefault, so it acts just
        /// like the plain read when the key exists.
        /// </summary>
        public byte ReadByte(string key, byte defaultValue) { return ReadOrDefault(ReadByteImp, key, defaultValue); }
        public byte[] ReadBytes(string key) { return ReadBytesImp(key); }
        /// <summary>
        /// The default array is returned as the same reference the caller passed in.
        /// </summary>
        public byte[] ReadBytes(string key, byte[] defaultValue) { return ReadOrDefault(ReadBytesImp, key, defaultValue); }
        public sbyte ReadSByte(string key) { return ReadSByteImp(key); }
        public sbyte ReadSByte(string key, sbyte defaultValue) { return ReadOrDefault(ReadSByteImp, key, defaultValue); }
        public short ReadShort(string key) { return ReadShortImp(key); }
        public short ReadShort(string key, short defaultValue) { return ReadOrDefault(ReadShortImp, key, defaultValue); }
        public ushort ReadUShort(string key) { return ReadUShortImp(key); }
        public ushort ReadUShort(string key, ushort defaultValue) { return ReadOrDefault(ReadUShortImp, key, defaultValue); }
        public int ReadInt(string key) { return ReadIntImp(key); }
        public int ReadInt(string key, int defaultValue) { return ReadOrDefault(ReadIntImp, key, defaultValue); }
        public uint ReadUInt(string key) { return ReadUIntImp(key); }
        public uint ReadUInt(string key, uint defaultValue) { return ReadOrDefault(ReadUIntImp, key, defaultValue); }
        public long ReadLong(string key) { return ReadLongImp(key); }
        public long ReadLong(string key, long defaultValue) { return ReadOrDefault(ReadLongImp, key, defaultValue); }
        public ulong ReadULong(string key) { return ReadULongImp(key); }
        public ulong ReadULong(string key, ulong defaultValue) { return ReadOrDefault(ReadULongImp, key, defaultValue); }
        public float ReadFloat(string key) { return ReadFloatImp(key); }
        public float ReadFloat(string key, float defaultValue) { return ReadOrDefault(ReadFloatImp, key, defaultValue); }
        public double ReadDouble(string key) { return ReadDoubleImp(key); }
        public double ReadDouble(string key, double defaultValue) { return ReadOrDefault(ReadDoubleImp, key, defaultValue); }
        public bool ReadBool(string key) { return ReadBoolImp(key); }
        public bool ReadBool(string key, bool defaultValue) { return ReadOrDefault(ReadBoolImp, key, defaultValue); }
        public char ReadChar(string key) { return ReadCharImp(key); }
        public char ReadChar(string key, char defaultValue) { return ReadOrDefault(ReadCharImp, key, defaultValue); }
        /// <summary>
        /// The writer turns a null string into an empty one, so a string saved as null comes back
        /// empty.
        /// </summary>
        public string ReadString(string key) { return ReadStringImp(key); }
        public string ReadString(string key, string defaultValue) { return ReadOrDefault(ReadStringImp, key, defaultValue); }
        public decimal ReadDecimal(string key) { return ReadDecimalImp(key); }
        public decimal ReadDecimal(string key, decimal defaultValue) { return ReadOrDefault(ReadDecimalImp, key, defaultValue); }
        public DateTime ReadDateTime(string key) { return ReadDateTimeImp(key); }
        public DateTime ReadDateTime(string key, DateTime defaultValue) { return ReadOrDefault(ReadDateTimeImp, key, defaultValue); }
        /// <summary>
        /// The ShortGuid is built from the string that WriteShortGuid stores with ToString.
        /// </summary>
        public ShortGuid ReadShortGuid(string key) { return new ShortGuid(ReadStringImp(key)); }
        /// <summary>
        /// The default form wraps the public ReadShortGuid, so a missing-key exception from
        /// ReadStringImp still reaches ReadOrDefault.
        /// </summary>
        public ShortGuid ReadShortGuid(string key, ShortGuid defaultValue) { return ReadOrDefault(ReadShortGuid, key, defaultValue); }
        /// <summary>
        /// ICryptedData.ByteArrayToObject turns the stored bytes back into an object; the as cast
        /// gives null instead of throwing when that object is not ICryptedData.
        /// </summary>
        public ICryptedData ReadCryptedData(string key) { return ICryptedData.ByteArrayToObject(ReadBytesImp(key)) as ICryptedData; }
        public ICryptedData ReadCryptedData(string key, ICryptedData defaultValue) { return ReadOrDefault(ReadCryptedData, key, defaultValue); }

        protected abstract string ReadHeaderTokenImpl();
        protected abstract uint ReadHeaderVersionImpl();
        protected abstract uint ReadMasterVersionImpl();
        protected abstract void BeginReadImpl(string nameInParent);
        protected abstract void EndReadImpl(string nameInParent);
        protected abstract void CloseImp();
        protected abstract byte ReadByteImp(string key);
        /// <summary>
        /// The back end implements these reads; for the default forms to work, a missing key on a
        /// random-access context must throw KeyNotFoundException.
        /// </summary>
        protected abstract byte[] ReadBytesImp(string key);
        protected abstract sbyte ReadSByteImp(string key);
        protected abstract short ReadShortImp(string key);
        protected abstract ushort ReadUShortImp(string key);
        protected abstract int ReadIntImp(string key);
        protected abstract uint ReadUIntImp(string key);
        protected abstract long ReadLongImp(string key);
        protected abstract ulong ReadULongImp(string key);
        protected abstract float ReadFloatImp(string key);
        protected abstract double ReadDoubleImp(string key);
        protected abstract bool ReadBoolImp(string key);
        protected abstract char ReadCharImp(string key);
        protected abstract string ReadStringImp(string key);
        protected abstract decimal ReadDecimalImp(string key);
        protected abstract DateTime ReadDateTimeImp(string key);

        /// <summary>
        /// Inverse of DataContextWriter.ByteArrayToString.
        /// </summary>
        protected static byte[] StringToByteArray(string value)
        {
            // This Base64 decode lets text back ends hold bytes: "AQID" gives 1, 2, 3, and a
            // string that is not valid Base64 throws FormatException.
            return Convert.FromBase64String(value);
        }

        /// <summary>
        /// On a random-access context only KeyNotFoundException becomes the default, and every
        /// other exception still propagates. For example, ReadInt("hp", 100) on such a context with
        /// no "hp" returns 100.
        /// </summary>
        private T ReadOrDefault<T>(Func<string, T> read, string key, T defaultValue)
        {
            if (!SupportRandomAccess)
            {
                // A sequential context never returns the default: the read's value, or its
                // exception, passes through unchanged.
                return read(key);
            }

            try
            {
                return read(key);
            }
            catch (KeyNotFoundException)
            {
                return defaultValue;
            }
        }
    }
}
