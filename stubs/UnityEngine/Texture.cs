// Stand-in for Unity's engine (UnityEngine): Texture2D and Sprite. There are no pixels:
// LoadImage reads the size from PNG data, EncodeToPNG writes a valid blank (transparent) PNG of
// the texture's size.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>True for PNG data; the texture takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is read here, while Unity's LoadImage also decodes JPG data.
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < PngSignature.Length; i++)
            {
                if (data[i] != PngSignature[i])
                {
                    return false;
                }
            }
            // The IHDR chunk comes first: width and height are big-endian at bytes 16 and 20.
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int w = Math.Max(width, 1);
            int h = Math.Max(height, 1);
            MemoryStream png = new MemoryStream();
            png.Write(PngSignature, 0, PngSignature.Length);

            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, w);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), h);
            header[8] = 8;  // bit depth
            header[9] = 6;  // RGBA
            WriteChunk(png, "IHDR", header);

            // Each row: filter type 0, then w transparent black pixels.
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(length, data.Length);
            stream.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            stream.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(crc, Crc32.Compute(typeAndData));
            stream.Write(crc, 0, 4);
        }
    }

    /// <summary>CRC-32 (the PNG / zlib polynomial).</summary>
    internal static class Crc32
    {
        static readonly uint[] Table = MakeTable();

        static uint[] MakeTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        public static uint Compute(byte[] data)
        {
            uint c = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                c = Table[(c ^ b) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }
    }

    public class Sprite : Object
    {
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit;

        /// <summary>pivot is normalized (0..1), e.g. (0.5, 0.5) for the centre.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.m_Rect = rect;
            sprite.m_Pivot = pivot;
            sprite.m_PixelsPerUnit = pixelsPerUnit;
            return sprite;
        }

        /// <summary>Local bounds in world units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                float w = m_Rect.width / m_PixelsPerUnit;
                float h = m_Rect.height / m_PixelsPerUnit;
                Vector3 center = new Vector3((0.5f - m_Pivot.x) * w, (0.5f - m_Pivot.y) * h, 0f);
                return new Bounds(center, new Vector3(w, h, 0f));
            }
        }
    }
}
