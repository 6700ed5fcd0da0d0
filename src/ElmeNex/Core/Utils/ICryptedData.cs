/*
 * Base of CryptedData<T>: a value kept in memory only as scrambled bytes. It supplies the
 * scrambling, the conversion of values to bytes and back (BinaryFormatter, limited to save-data
 * types on the way back) and the hacked signal that CryptedData raises when its bytes no longer
 * match the value or their hash.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ElmeNex.Core.Utils
{
    [Serializable]
    public abstract class ICryptedData
    {
        private static readonly byte[] s_key = { 0x5A, 0xC3, 0x17, 0x8E, 0x29, 0xF4, 0x61, 0xB0 };

        /// <summary>
        /// Raised whenever any crypted value finds its bytes altered.
        /// </summary>
        public static event Action OnHacked;

        public abstract string StringValue { get; set; }

        protected static byte[] Encrypt(byte[] data)
        {
            byte[] ret = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                ret[i] = (byte)(data[i] ^ s_key[i % s_key.Length] ^ (byte)i);
            }
            return ret;
        }

        protected static byte[] Decrypt(byte[] data)
        {
            return Encrypt(data);
        }

        protected internal static byte[] ObjectToByteArray(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        protected internal static object ByteArrayToObject(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(stream);
            }
        }

        protected static void RaiseOnHacked()
        {
            if (OnHacked != null)
            {
                OnHacked();
            }
        }
    }
}
