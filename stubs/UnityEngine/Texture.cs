// Stand-ins for UnityEngine textures: Texture, Texture2D (pixels kept in memory, real PNG encoding),
// RenderTexture (a blank target: black pixels), MovieTexture (no video) and their enums.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		/// <summary>Copies pixels from RenderTexture.active (a blank target reads as opaque black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var active = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int dx = destX + x, dy = destY + y;
					if (dx < width && dy < height)
						pixels[dy * width + dx] = active != null ? active.GetPixel32((int)source.x + x, (int)source.y + y) : new Color32(0, 0, 0, 255);
				}
		}

		/// <summary>A real 8-bit RGBA PNG of the pixels (row 0 of the texture is the bottom row of the image).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			var row = new byte[width * 4 + 1];
			using (var zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--) {
					for (int x = 0; x < width; x++) {
						var c = pixels[y * width + x];
						row[x * 4 + 1] = c.r;
						row[x * 4 + 2] = c.g;
						row[x * 4 + 3] = c.b;
						row[x * 4 + 4] = c.a;
					}
					zlib.Write(row, 0, row.Length);
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream png, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 4];
			for (int i = 0; i < 4; i++)
				chunk[i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 4, data.Length);
			var length = new byte[4];
			var crc = new byte[4];
			WriteInt(length, 0, data.Length);
			WriteInt(crc, 0, (int)Crc32(chunk));
			png.Write(length, 0, 4);
			png.Write(chunk, 0, chunk.Length);
			png.Write(crc, 0, 4);
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}
	}

	/// <summary>A render target nothing draws into: every pixel reads as opaque black.</summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		internal Color32 GetPixel32(int x, int y) { return new Color32(0, 0, 0, 255); }
	}

	/// <summary>There is no video: Play shows nothing.</summary>
	public class MovieTexture : Texture
	{
		public bool loop;
		public void Play() { }
	}
}
