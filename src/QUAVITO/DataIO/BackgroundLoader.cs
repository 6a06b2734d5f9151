using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace QUAVITO.DataIO
{
	/// <summary>
	/// Loads an image from a URL without blocking, and hands the texture over on a later frame.
	/// A "file://" URL is read from disk: a PNG gives a texture of the PNG's size. Any other URL
	/// is a download, and the stand-in engine has no network, so it gives a blank placeholder
	/// texture, as every art asset here is. A file that is missing or is not a PNG is logged and
	/// the callback is not called, so the caller keeps the picture it had.
	/// </summary>
	public static class BackgroundLoader
	{
		const string fileScheme = "file://";
		const int placeholderSize = 128;

		public static void LoadImageURL(string url, Action<Texture2D> onLoaded)
		{
			if (string.IsNullOrEmpty(url))
			{
				Debug.LogWarning("BackgroundLoader: no URL to load an image from");
				return;
			}

			Engine.Post(() =>
			{
				Texture2D texture = LoadTexture(url);
				if (texture == null)
				{
					return;
				}

				texture.name = url;
				if (onLoaded != null)
				{
					onLoaded(texture);
				}
			});
		}

		private static Texture2D LoadTexture(string url)
		{
			if (!url.StartsWith(fileScheme, StringComparison.OrdinalIgnoreCase))
			{
				return new Texture2D(placeholderSize, placeholderSize);
			}

			string path = Uri.UnescapeDataString(url.Substring(fileScheme.Length));
			byte[] data;
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				Debug.LogWarning("BackgroundLoader: failed to read image '" + path + "': " + e.Message);
				return null;
			}

			int width;
			int height;
			if (!ReadPNGSize(data, out width, out height))
			{
				Debug.LogWarning("BackgroundLoader: '" + path + "' is not a PNG image");
				return null;
			}

			return new Texture2D(width, height);
		}

		/// <summary>
		/// Reads the size from the PNG signature and its first chunk, IHDR (big-endian width, height).
		/// </summary>
		private static bool ReadPNGSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;

			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
			{
				return false;
			}

			width = ReadBigEndian(data, 16);
			height = ReadBigEndian(data, 20);
			return width > 0 && height > 0;
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}
}
