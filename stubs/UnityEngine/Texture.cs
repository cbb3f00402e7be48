// Stand-in for the Unity engine: textures and WWW downloads. Images decode through StbImageSharp;
// WWW reads file:// and http:// URLs.
using System;
using System.IO;
using System.Net.Http;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		DXT1 = 10
	}

	public class Texture : Object
	{
		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>Decodes PNG or JPG bytes, resizing the texture to the image; false when they are neither.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				pixels = image.Data;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void LoadRawTextureData(byte[] data) => pixels = data;
	}

	public class WWW : IDisposable
	{
		private static readonly HttpClient http = new HttpClient();

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : http.GetByteArrayAsync(uri).Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
				bytes = new byte[0];
			}
		}

		public byte[] bytes { get; }

		public string error { get; }

		public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);

		public void Dispose()
		{
		}
	}
}
