/* Stand-in for the engine's 2D texture: a size and the PNG bytes it was loaded from or will encode to;
   screen reads give black pixels, as nothing is drawn. */
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D _black;
        private byte[] _png;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Format and mip chain are ignored here; Unity uses them to lay out the pixels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        public static Texture2D blackTexture
        {
            get { return _black ?? (_black = new Texture2D(4, 4) { name = "UnityBlack" }); }
        }

        /// <summary>Reads the size from PNG bytes; false (and no change) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is accepted, and only its size is read from the header; Unity also decodes
            // JPG and loads the pixels.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
            {
                return false;
            }
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            _png = data;
            return true;
        }

        /// <summary>Screen pixels are black here: the texture drops what it was loaded from.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            _png = null;
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            // Returns the bytes last loaded, unchanged, or else a black RGB PNG of this size with
            // zero raised to 1; Unity encodes the texture's current pixels.
            return _png ?? BlackPng(width, height);
        }

        private static int ReadInt(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        /// <summary>A valid RGB PNG of the given size, all black.</summary>
        private static byte[] BlackPng(int w, int h)
        {
            w = Math.Max(w, 1);
            h = Math.Max(h, 1);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, w);
            WriteInt(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }
}
