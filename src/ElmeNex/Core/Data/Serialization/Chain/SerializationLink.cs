/*
 * Base of a step of the serialization chain, which turns a child container's bytes into other
 * bytes (Base64, compression, encryption) and back. WillBeUse tells whether the step serves one
 * of a child's preferences.
 */
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization.Chain
{
    public abstract class SerializationLink : ISerializationLink
    {
        public abstract bool UseInBase64Enconde { get; }
        public abstract bool UseInCompression { get; }
        public abstract bool UseInCryptography { get; }

        /// <summary>
        /// Called before each save that uses the link.
        /// </summary>
        public abstract void PrepareToSave();

        public bool WillBeUse(bool preferBase64Enconde, bool preferCompression, bool preferCryptography)
        {
            return (preferBase64Enconde && UseInBase64Enconde) || (preferCompression && UseInCompression) || (preferCryptography && UseInCryptography);
        }

        public bool Serialize(byte[] inData, out byte[] outData)
        {
            return SerializeImp(inData, out outData);
        }

        public bool Deserialize(byte[] inData, out byte[] outData)
        {
            return DeserializeImp(inData, out outData);
        }

        protected abstract bool SerializeImp(byte[] inData, out byte[] outData);

        protected abstract bool DeserializeImp(byte[] inData, out byte[] outData);
    }
}
