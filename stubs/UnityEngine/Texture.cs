// Stand-in for Unity's textures (Texture, Texture2D, TextureFormat, RenderTexture, MovieTexture): sized blank images; nothing is drawn or played.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    /// <summary>Base of the image types: a size in pixels.</summary>
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>A blank image of its size; EncodeToPNG gives a valid PNG of that size, all black.</summary>
    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Copies screen pixels into the texture: there is no screen, so it stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>An 8-bit RGB PNG of the texture's size (at least 1x1), all black.</summary>
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(width, 1);
            int h = Math.Max(height, 1);
            byte[] raw = new byte[h * (1 + w * 3)];
            byte[] compressed;
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
                {
                    z.Write(raw, 0, raw.Length);
                }
                compressed = ms.ToArray();
            }
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)w);
                WriteBigEndian(header, 4, (uint)h);
                header[8] = 8;
                header[9] = 2;
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                buffer[4 + i] = (byte)type[i];
            }
            Buffer.BlockCopy(data, 0, buffer, 8, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            WriteBigEndian(buffer, 8 + data.Length, crc ^ 0xFFFFFFFFu);
            s.Write(buffer, 0, buffer.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    /// <summary>A render target of a size; nothing is rendered into it.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>The render target reads go to (kept, unused).</summary>
        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public void Release()
        {
        }

        /// <summary>Back to the start value (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            active = null;
        }
    }

    /// <summary>A video texture; playing it shows nothing.</summary>
    public class MovieTexture : Texture
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
