// Stand-in for the Unity engine (UnityEngine): a texture that holds its pixels (rows from the bottom, as in Unity)
// and encodes them as PNG. Nothing is drawn, so ReadPixels reads a black screen. Rendering and sound are not rebuilt.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color32[] mPixels;
		readonly TextureFormat mFormat;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mFormat = format;
			Resize(width, height);
		}

		internal void Resize(int width, int height)
		{
			mWidth = width;
			mHeight = height;
			mPixels = new Color32[width * height];
		}

		/// <summary>Copies the screen rectangle to (destX, destY); the screen is never drawn, so it is opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < mWidth && destY + y < mHeight)
						mPixels[(destY + y) * mWidth + destX + x] = new Color32(0, 0, 0, 255);
		}

		public void Apply() { }

		/// <summary>A PNG of the pixels: RGB for RGB24 and DXT1, else RGBA; 8 bits a channel, no filtering.</summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = mFormat != TextureFormat.RGB24 && mFormat != TextureFormat.DXT1;
			int bpp = alpha ? 4 : 3;
			var raw = new MemoryStream();
			for (int y = mHeight - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < mWidth; x++)
				{
					Color32 c = mPixels[y * mWidth + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					if (alpha)
						raw.WriteByte(c.a);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			PutInt(ihdr, 0, mWidth);
			PutInt(ihdr, 4, mHeight);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			PutInt(b, 0, data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			PutInt(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
		DXT1 = 10
	}
}
