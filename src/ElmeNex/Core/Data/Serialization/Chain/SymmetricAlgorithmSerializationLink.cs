/*
 * An encryption step with the symmetric algorithm T. The key is derived once per algorithm from a
 * fixed passphrase; each save draws a fresh IV, which is stored in front of the cipher text.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ElmeNex.Core.Data.Serialization.Chain
{
    public abstract class SymmetricAlgorithmSerializationLink<T> : SerializationLink where T : SymmetricAlgorithm
    {
        private const string PASSPHRASE = "serialization chain link ";

        private readonly SymmetricAlgorithm m_algorithm;

        protected SymmetricAlgorithmSerializationLink()
        {
            // T must itself declare a public parameterless static Create, which is found and
            // called by reflection.
            m_algorithm = (SymmetricAlgorithm)typeof(T).GetMethod("Create", Type.EmptyTypes).Invoke(null, null);
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE + typeof(T).Name));
            // The key is KeySize/8 bytes of the 32-byte SHA-256 hash, wrapping round when more
            // bytes are needed: a 256-bit key is the whole hash, and a 128-bit one is its first 16
            // bytes. Only T's name varies it, so a new instance built on load can decrypt what an
            // earlier one wrote.
            m_algorithm.Key = Enumerable.Range(0, m_algorithm.KeySize / 8).Select(i => hash[i % hash.Length]).ToArray();
        }

        public override bool UseInBase64Enconde { get { return false; } }
        public override bool UseInCompression { get { return false; } }
        public override bool UseInCryptography { get { return true; } }

        public override void PrepareToSave()
        {
            // SerializationChain calls this just before Serialize, so each save gets its own IV.
            m_algorithm.GenerateIV();
        }

        protected override bool SerializeImp(byte[] inData, out byte[] outData)
        {
            byte[] iv = m_algorithm.IV;
            byte[] cipher = m_algorithm.CreateEncryptor(m_algorithm.Key, iv).TransformFinalBlock(inData, 0, inData.Length);
            // The output is the IV (BlockSize/8 bytes) followed by the cipher text.
            outData = iv.Concat(cipher).ToArray();
            return true;
        }

        protected override bool DeserializeImp(byte[] inData, out byte[] outData)
        {
            // The IV length is not stored. It equals the block size the writing instance used, so
            // the split falls in the same place.
            int ivLength = m_algorithm.BlockSize / 8;
            byte[] iv = inData.Take(ivLength).ToArray();
            outData = m_algorithm.CreateDecryptor(m_algorithm.Key, iv).TransformFinalBlock(inData, ivLength, inData.Length - ivLength);
            return true;
        }
    }
}
