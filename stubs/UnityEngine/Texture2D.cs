// Stand-ins for UnityEngine.Texture2D and UnityEngine.ImageConversion: there is no screen, so a texture is a blank
// (transparent black) RGBA image of its size; EncodeToPNG writes a valid PNG of it.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        internal readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads screen pixels: the screen is blank, so the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                byte[] header = new byte[13];
                WriteBE(header, 0, (uint)tex.width);
                WriteBE(header, 4, (uint)tex.height);
                header[8] = 8;   // bit depth
                header[9] = 6;   // colour type RGBA
                WriteChunk(png, "IHDR", header);

                using (MemoryStream raw = new MemoryStream())
                {
                    using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                    {
                        byte[] row = new byte[1 + tex.width * 4]; // filter byte "none", then blank RGBA pixels
                        for (int y = 0; y < tex.height; y++)
                            z.Write(row, 0, row.Length);
                    }
                    WriteChunk(png, "IDAT", raw.ToArray());
                }
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteBE(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteBE(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            WriteBE(chunk, 8 + data.Length, Crc32(chunk, 4, 4 + data.Length));
            stream.Write(chunk, 0, chunk.Length);
        }

        private static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }
}
