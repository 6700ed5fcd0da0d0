/*
 * Keeps a struct value in three forms: a plain copy, its encrypted bytes, and an MD5 hash of those
 * bytes, all rebuilt together by ProcessNewData. Reading StoredValue decrypts the bytes, compares
 * them with the serialized plain copy and re-hashes them, and any mismatch calls RaiseOnHacked
 * before the decrypted value is returned. Writing runs the same consistency check on the old state
 * first, then replaces all three. StringValue, ToString, equality and hashing all go through the
 * checked getter.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;

namespace ElmeNex.Core.Utils
{
    /// <summary>
    /// This class creates an encrypted value that you can store in a variable 
    /// You pass this variable to the methods
    /// And the methods will do the encrytion and decryption internally 
    /// Wherether you access this variable in your code normally without and methods
    /// </summary>
    [Serializable]
    public class CryptedData<T> : ICryptedData where T : struct
    {

        /// <summary>
        /// The plain copy is used only for comparison with the decrypted bytes, so changing it
        /// without also changing Data triggers the tamper check.
        /// </summary>
        private T m_storedValue;

        private Byte[] Data;
        private Byte[] Hash;

        public CryptedData() : this(default(T))
        {
        }

        public CryptedData(T data)
        {
            ProcessNewData(data);
        }

        public T StoredValue
        {
            get
            {
                if (this.Data == null)
                    return default(T);
                Byte[] res = Decrypt(this.Data);
                // Both checks run on every read, and the returned value comes from the decrypted
                // bytes rather than from m_storedValue.
                if (!res.SequenceEqual(ObjectToByteArray(m_storedValue)) || HashModifed())
                    RaiseOnHacked();
                return (T)ByteArrayToObject(res);
            }
            set
            {
                if (this.Data != null && !m_storedValue.Equals((T)ByteArrayToObject(Decrypt(this.Data))) || HashModifed())
                    RaiseOnHacked();
                ProcessNewData(value);
            }
        }

        public override string StringValue
        {
            get
            {
                return StoredValue.ToString();
            }
            set
            {
                // Convert.ChangeType runs before the setter, so text that cannot convert to T
                // throws and the stored state stays unchanged.
                StoredValue = (T)Convert.ChangeType(value, typeof(T));
            } 
        }


        public static bool operator ==(CryptedData<T> v1, T v2)
        {
            if ((object)v1 != null)
                return v1.StoredValue.Equals(v2);
            else
                return false;
        }

        public static bool operator !=(CryptedData<T> v1, T v2)
        {
            if ((object)v1 != null)
                return !v1.StoredValue.Equals(v2);
            else
                return true;
        }

        public override string ToString()
        {
            return StoredValue.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is T && StoredValue.Equals((T)obj);
        }

        /// <summary>
        /// This hides object.GetType without overriding it, so it reports typeof(T) only when
        /// called through a CryptedData&lt;T&gt; reference.
        /// </summary>
        public Type GetType()
        {
            return typeof(T);
        }

        public override int GetHashCode()
        {
            return StoredValue.GetHashCode();
        }

        private byte[] MD5(byte[] originalBytes)
        {
            MD5CryptoServiceProvider cryptoSrepo = new MD5CryptoServiceProvider();
            byte[] encodedBytes = cryptoSrepo.ComputeHash(originalBytes);
            return encodedBytes;
        }

        //Checks if the hash is broken
        private bool HashModifed()
        {
            return !Hash.SequenceEqual(MD5(Data));
        }

        private void ProcessNewData(T data)
        {
            Data = Encrypt(ObjectToByteArray(data));
            Hash = MD5(Data);
            m_storedValue = data;
        }

    }
}
