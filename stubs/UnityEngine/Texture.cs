// Stand-in for the Unity engine (UnityEngine): textures. Texture2D keeps its pixels (row 0 at the bottom, as in
// Unity) and EncodeToPNG writes a real PNG file. Nothing is ever drawn here, so ReadPixels reads an empty screen
// (transparent black).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public virtual int width { get { return mWidth; } }
        public virtual int height { get { return mHeight; } }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public sealed class RenderTexture : Texture
    {
        internal int mDepth;
        internal RenderTextureFormat mFormat;
        internal bool mCreated;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            mWidth = width;
            mHeight = height;
            mDepth = depth;
            mFormat = format;
        }

        // The render target that drawing and ReadPixels use; null is the screen.
        public static RenderTexture active { get; set; }

        public bool Create()
        {
            mCreated = true;
            return mCreated;
        }

        public void Release() { mCreated = false; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] mPixels;

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new Color[width * height];
        }

        // The block's pixels, row by row from its bottom row up.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > mWidth || y + blockHeight > mHeight)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(mPixels, (y + row) * mWidth + x, block, row * blockWidth, blockWidth);
            return block;
        }

        // All the pixels, row by row from the bottom row up.
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != mPixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, mPixels, mPixels.Length);
        }

        // Unity uploads the pixels to the graphics card; there is none here.
        public void Apply() { }

        // Copies the source block of the screen (or of RenderTexture.active) to destX, destY. Nothing is drawn
        // here, so the block read is transparent black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int row = Math.Max(0, destY); row < Math.Min(mHeight, destY + h); row++)
                for (int col = Math.Max(0, destX); col < Math.Min(mWidth, destX + w); col++)
                    mPixels[row * mWidth + col] = new Color(0f, 0f, 0f, 0f);
        }

        // A PNG file of the pixels: 8-bit RGBA, rows from the top down, no filtering, zlib-compressed.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int row = mHeight - 1; row >= 0; row--)
            {
                raw.WriteByte(0);
                for (int col = 0; col < mWidth; col++)
                {
                    Color c = mPixels[row * mWidth + col];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(z);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            PutInt(header, 0, mWidth);
            PutInt(header, 4, mHeight);
            header[8] = 8;   // bits per channel
            header[9] = 6;   // RGBA
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        static void PutInt(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24);
            b[at + 1] = (byte)(value >> 16);
            b[at + 2] = (byte)(value >> 8);
            b[at + 3] = (byte)value;
        }

        // A chunk: length, type, data, and the CRC-32 of type and data.
        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            PutInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            byte[] tail = new byte[4];
            PutInt(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
