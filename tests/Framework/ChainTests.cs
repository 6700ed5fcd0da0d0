/*
 * The serialization chain: each kind of link turns bytes into other bytes and back, a child that
 * prefers them goes through the links, and the factory refuses a back end it does not know.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Serializers.Data.Chain;
using ElmeNex.Serializers.FileSystem.Data.Serialization.BinaryStream;
using Xunit;

namespace Tests.Framework
{
    public class ChainTests
    {
        [DataClass("TPACKED", 0, 0)]
        public class Packed : DataContainer
        {
            /// <summary>
            /// Secret asks for both compression and cryptography, so its bytes go through the chain
            /// links that the capabilities provide.
            /// </summary>
            [Child("Secret", 0, preferCompression: true, preferCryptography: true)]
            public TestItem Secret;
        }

        private class ChainCapa : DataSerializerCapa
        {
            public ChainCapa() : base(false, false)
            {
                // The chain is LZ4 then AES, the two kinds Packed.Secret asks for.
                ChainData = new List<ISerializationLink> { new LZ4SerializationLink(), new AESSerializationLink() };
            }
        }

        [Fact]
        public void LinksRoundTripBytes()
        {
            // 1000 bytes repeating 0 to 6, a pattern that compression shrinks, so every link, LZ4
            // included, must give bytes that differ from the input.
            byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i % 7)).ToArray();
            byte[] encoded;
            byte[] decoded;

            Assert.True(new Base64SerializationLink().Serialize(new byte[] { 1, 2, 3 }, out encoded));
            // Base64 of 1, 2, 3 is AQID; the link writes a 4, the length of that text, before its
            // ASCII bytes.
            Assert.Equal(new byte[] { 4, (byte)'A', (byte)'Q', (byte)'I', (byte)'D' }, encoded);

            foreach (SerializationLink link in new SerializationLink[] { new Base64SerializationLink(), new LZ4SerializationLink(), new AESSerializationLink(), new TripleDESSerializationLink() })
            {
                // PrepareToSave is called before each Serialize, just as a save would call it.
                link.PrepareToSave();
                Assert.True(link.Serialize(data, out encoded));
                Assert.NotEqual(data, encoded);
                Assert.True(link.Deserialize(encoded, out decoded));
                Assert.Equal(data, decoded);
            }
        }

        [Fact]
        public void ChildThatPrefersCompressionAndCryptographyGoesThroughTheChain()
        {
            // A fresh world and data folder, then the binary stream's reader and writer are
            // registered so that the factory can build them by the name BinaryStream.
            AppWorld.Begin();
            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));
            MemoryStream stream = new MemoryStream();
            // Writer and reader share one MemoryStream through the stream parameter.
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "stream", stream } };

            Packed packed = new Packed();
            packed.Secret.Level = 42;
            Assert.True(DataContainerFactory.Serialize(DataSerializerFactory.CreateWriter("BinaryStream", parameters, new ChainCapa()), "Pack", "Packed", packed));

            // The stream is rewound so that the reader starts at the written data and not at its
            // end.
            stream.Position = 0;
            DataContainer loaded = null;
            // loaded starts out null and is filled by the factory; it comes back as a Packed whose
            // Secret has been through LZ4 and AES both ways.
            Assert.True(DataContainerFactory.Deserialize(DataSerializerFactory.CreateReader("BinaryStream", parameters, new ChainCapa()), "Pack", "Packed", ref loaded));
            Assert.Equal(42, ((Packed)loaded).Secret.Level);
        }

        [Fact]
        public void FactoryRefusesAnUnknownBackEnd()
        {
            AppWorld.Begin();
            DataSerializerFactory.RegisterReader(typeof(SerializerReader));
            // No back end is named Tape, so the factory throws InvalidProgramException, and its
            // message names the type it looked for, Tape.SerializerReader.
            InvalidProgramException e = Assert.Throws<InvalidProgramException>(() => DataSerializerFactory.CreateReader("Tape", null, null));
            Assert.Contains("Invalid child type Tape.SerializerReader", e.Message);
        }
    }
}
