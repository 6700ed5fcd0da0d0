/*
 * A chain step done by a wrapping stream: on save the bytes are written through the stream the
 * subclass wraps around a MemoryStream, on load they are read back out of it.
 */
using System.IO;

namespace ElmeNex.Core.Data.Serialization.Chain
{
    public abstract class StreamBasedSerializationLink : SerializationLink
    {
        protected abstract Stream GetStreamImpl(MemoryStream stream, bool toSerialize);

        protected override bool SerializeImp(byte[] inData, out byte[] outData)
        {
            MemoryStream output = new MemoryStream();
            using (Stream stream = GetStreamImpl(output, true))
            {
                stream.Write(inData, 0, inData.Length);
            }

            outData = output.ToArray();
            return true;
        }

        protected override bool DeserializeImp(byte[] inData, out byte[] outData)
        {
            MemoryStream output = new MemoryStream();
            using (Stream stream = GetStreamImpl(new MemoryStream(inData), false))
            {
                stream.CopyTo(output);
            }

            outData = output.ToArray();
            return true;
        }
    }
}
