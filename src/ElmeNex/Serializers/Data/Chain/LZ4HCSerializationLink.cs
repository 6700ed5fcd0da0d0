/*
 * Compression step for the save-data chain that wraps a memory stream in an LZ4 stream using the
 * library's high-compression flag.
 */
using System.IO;
using System.IO.Compression;

using LZ4;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLLZ4HC", 0, 0)]
    public sealed class LZ4HCSerializationLink : StreamBasedSerializationLink
    {
        public override bool UseInBase64Enconde { get { return false; } }
        public override bool UseInCompression { get { return true; } }
        public override bool UseInCryptography { get { return false; } }

        public LZ4HCSerializationLink()
        {

        }

        public override void PrepareToSave()
        {

        }

        protected override Stream GetStreamImpl(MemoryStream stream, bool toSerialize)
        {
            // Compresses when serializing and decompresses otherwise, in blocks of 1024 * 1024 =
            // 1,048,576 bytes; true selects high compression.
            return new LZ4Stream(stream, toSerialize ? LZ4StreamMode.Compress : LZ4StreamMode.Decompress, true, 1024 * 1024);
        }
    }
}
