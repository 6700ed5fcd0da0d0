/*
 * A serialization-chain link that turns a byte payload into base64 text on save and back again on
 * load. Saving base64-encodes the input and writes it with BinaryWriter, so the output is a length
 * prefix followed by the string's characters. Loading reads that same length-prefixed string and
 * decodes it. Both directions always return true.
 */
#region NameSpaces

using System;
using System.IO;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

#endregion

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLB64", 0u, 0u)]
    public sealed class Base64SerializationLink : SerializationLink
    {
        #region Properties

        /// <summary>
        /// Marks this link as the base64 step of the chain, not a compression or encryption step.
        /// </summary>
        public override bool UseInBase64Enconde
        {
            get { return true; }
        }

        public override bool UseInCompression
        {
            get { return false; }
        }

        public override bool UseInCryptography
        {
            get { return false; }
        }

        #endregion
        #region SerializationChainLink overrides
        public override void PrepareToSave()
        {
        }

        #endregion

        #region SerializationLink overrides

        protected override bool DeserializeImp(byte[] inData, out byte[] outData)
        {
            MemoryStream stream = new MemoryStream(inData);

            BinaryReader rdStream = new BinaryReader(stream);
            
            outData = Convert.FromBase64String(rdStream.ReadString());

            return true;
        }

        protected override bool SerializeImp(byte[] inData, out byte[] outData)
        {
            MemoryStream stream = new MemoryStream();

            BinaryWriter wrStream = new BinaryWriter(stream);

            // For example, 3 input bytes become 4 base64 characters, written as 1 length byte plus
            // 4 bytes.
            wrStream.Write(Convert.ToBase64String(inData));

            // Rewind so that the reader below copies the whole encoded buffer from its start.
            stream.Position = 0;
            stream.Flush();

            BinaryReader rdStream = new BinaryReader(stream);

            outData = rdStream.ReadBytes((int) stream.Length);

            return true;
        }

        #endregion
    }
}
