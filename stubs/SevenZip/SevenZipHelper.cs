/*
 * Stand-in for the LZMA SDK's SevenZipHelper, handed on to SharpCompress's LZMA coder. The packed
 * form is the classic one: 5 bytes of coder properties, the unpacked length as 8 little-endian
 * bytes, then the LZMA stream.
 */
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public static class SevenZipHelper
    {
        /// <summary>progress is not reported (the game passes null).</summary>
        public static byte[] Compress(byte[] inputBytes, object progress)
        {
            MemoryStream packed = new MemoryStream();
            using (LzmaStream lzma = new LzmaStream(LzmaEncoderProperties.Default, false, packed))
            {
                packed.Write(lzma.Properties, 0, lzma.Properties.Length);
                packed.Write(BitConverter.GetBytes((long)inputBytes.Length), 0, 8);
                lzma.Write(inputBytes, 0, inputBytes.Length);
            }
            return packed.ToArray();
        }

        public static byte[] Decompress(byte[] inputBytes, object progress)
        {
            byte[] properties = new byte[5];
            Array.Copy(inputBytes, properties, 5);
            long length = BitConverter.ToInt64(inputBytes, 5);
            byte[] output = new byte[length];
            using (LzmaStream lzma = new LzmaStream(properties, new MemoryStream(inputBytes, 13, inputBytes.Length - 13), inputBytes.Length - 13, length))
            {
                int read = 0;
                while (read < length)
                {
                    int n = lzma.Read(output, read, (int)length - read);
                    if (n <= 0)
                        throw new InvalidDataException("LZMA data ends early.");
                    read += n;
                }
            }
            return output;
        }
    }
}
