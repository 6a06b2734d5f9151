// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, RenderTexture, Sprite, Graphics): no pixels, no rendering.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		RGB565 = 4
	}

	public class Texture : Object
	{
		[NonSerialized] internal int m_Width;
		[NonSerialized] internal int m_Height;

		protected Texture()
		{
		}
	}

	public sealed class Texture2D : Texture
	{
		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException("Texture dimensions must be greater than zero.");
			m_Width = width;
			m_Height = height;
		}

		/// <summary>A valid PNG of the texture's size; every pixel is transparent black (there are no pixels here).</summary>
		public byte[] EncodeToPNG()
		{
			return Png.Blank(Math.Max(1, m_Width), Math.Max(1, m_Height));
		}
	}

	public sealed class RenderTexture : Texture
	{
		[NonSerialized] int m_Depth;
		[NonSerialized] RenderTextureFormat m_Format;
		[NonSerialized] bool m_Created;

		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
			m_Format = format;
		}

		/// <summary>
		/// This always reports success and only sets a flag, whereas Unity allocates the texture on
		/// the GPU and can return false.
		/// </summary>
		public bool Create()
		{
			m_Created = true;
			return true;
		}

		public void Release()
		{
			// Only the flag is cleared here, while Unity frees the texture's GPU memory.
			m_Created = false;
		}
	}

	public sealed class Sprite : Object
	{
		[NonSerialized] Texture2D m_Texture;
		[NonSerialized] Rect m_Rect;

		Sprite()
		{
		}

		public Rect rect
		{
			get { return m_Rect; }
		}

		/// <summary>A sprite showing the given area (in pixels) of the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is ignored and no pivot is kept, unlike Unity, where it sets the
			// sprite's pivot point.
			return new Sprite { m_Texture = texture, m_Rect = rect };
		}
	}

	public static class Graphics
	{
		/// <summary>Draws nothing: there are no pixels to copy.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	/// <summary>Writes a PNG by hand: 8-bit RGBA, one zlib-compressed IDAT chunk.</summary>
	static class Png
	{
		static readonly uint[] crcTable = MakeCrcTable();

		internal static byte[] Blank(int width, int height)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;	// bit depth
			header[9] = 6;	// colour type: RGBA
			WriteChunk(png, "IHDR", header);

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				// Each row: filter byte 0 then width * 4 zero bytes.
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++)
					zlib.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", Array.Empty<byte>());
			return png.ToArray();
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, (uint)data.Length);
			stream.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
			Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
			stream.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, Crc(typeAndData));
			stream.Write(crc, 0, 4);
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static uint Crc(byte[] bytes)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in bytes)
				c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}

		static uint[] MakeCrcTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				table[n] = c;
			}
			return table;
		}
	}
}
