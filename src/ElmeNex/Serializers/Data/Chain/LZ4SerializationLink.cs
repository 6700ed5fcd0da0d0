/*
 * Compression step for the save-data chain that wraps a memory stream in an LZ4 stream at the
 * library's standard speed setting.
 */
using System.IO;
using System.IO.Compression;

using LZ4;

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{
    [DataClass("SLLZ4", 0, 0)]
    public sealed class LZ4SerializationLink : StreamBasedSerializationLink
    {
        public override bool UseInBase64Enconde { get { return false; } }
        public override bool UseInCompression { get { return true; } }
        public override bool UseInCryptography { get { return false; } }

        public LZ4SerializationLink()
        {

        }

        public override void PrepareToSave()
        {

        }

        protected override Stream GetStreamImpl(MemoryStream stream, bool toSerialize)
        {
            // Same as the high-compression link but passing false for that flag; compresses when
            // serializing, decompresses otherwise, in 1,048,576-byte blocks.
            return new LZ4Stream(stream, toSerialize ? LZ4StreamMode.Compress : LZ4StreamMode.Decompress, false, 1024 * 1024);
        }
    }
}
