// Stand-in for the Unity engine: the minimal PNG writer and reader behind screenshots and textures.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>Writes blank PNGs and reads PNG sizes.</summary>
    internal static class Png
    {
        private static readonly byte[] m_signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>An all-black opaque 8-bit RGB PNG of the given size.</summary>
        internal static byte[] Blank(int width, int height)
        {
            using MemoryStream png = new MemoryStream();
            png.Write(m_signature, 0, m_signature.Length);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            using (MemoryStream packed = new MemoryStream())
            {
                using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                {
                    byte[] row = new byte[1 + width * 3];
                    for (int y = 0; y < height; y++)
                    {
                        zlib.Write(row, 0, row.Length);
                    }
                }
                WriteChunk(png, "IDAT", packed.ToArray());
            }
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads width and height from a PNG's IHDR; false if the data isn't a PNG.</summary>
        internal static bool TryReadSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < m_signature.Length; i++)
            {
                if (data[i] != m_signature[i])
                {
                    return false;
                }
            }
            width = ReadBigEndian(data, 16);
            height = ReadBigEndian(data, 20);
            return true;
        }

        /// <summary>Writes a chunk: length, type, data, CRC of type and data.</summary>
        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            byte[] number = new byte[4];
            WriteBigEndian(number, 0, data.Length);
            stream.Write(number, 0, 4);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = Crc32(0xFFFFFFFFu, typeBytes);
            crc = Crc32(crc, data) ^ 0xFFFFFFFFu;
            WriteBigEndian(number, 0, (int)crc);
            stream.Write(number, 0, 4);
        }

        /// <summary>Continues a CRC-32 (PNG polynomial) over the bytes.</summary>
        private static uint Crc32(uint crc, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }

        /// <summary>Writes a big-endian 32-bit integer.</summary>
        private static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        /// <summary>Reads a big-endian 32-bit integer.</summary>
        private static int ReadBigEndian(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }
}
