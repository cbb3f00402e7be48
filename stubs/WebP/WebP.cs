// Stand-in for the rest of the WebP plug-in (WebP.Extern.NativeBindings, WebP.Error,
// WebP.Texture2DExt): decoding and versions come from Debian's libwebp (libwebp.so.7).
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using WebP.Extern;

namespace WebP.Extern
{
	public static class NativeBindings
	{
		private const string Library = "libwebp.so.7";

		[DllImport(Library)]
		public static extern int WebPGetDecoderVersion();

		[DllImport(Library)]
		public static extern int WebPGetEncoderVersion();

		[DllImport(Library)]
		public static extern int WebPGetInfo(byte[] data, UIntPtr dataSize, out int width, out int height);

		[DllImport(Library)]
		public static extern IntPtr WebPDecodeRGBA(byte[] data, UIntPtr dataSize, out int width, out int height);

		[DllImport(Library)]
		public static extern void WebPFree(IntPtr ptr);
	}
}

namespace WebP
{
	public enum Error
	{
		Success,
		InvalidHeader,
		DecodingFailed
	}

	public static class Texture2DExt
	{
		/// <summary>A texture of the image's size, or null with the failure when the bytes are not WebP.</summary>
		public static Texture2D CreateTexture2DFromWebP(byte[] lData, bool lMipmaps, bool lLinear, out Error lError)
		{
			if (NativeBindings.WebPGetInfo(lData, (UIntPtr)lData.Length, out int width, out int height) == 0)
			{
				lError = Error.InvalidHeader;
				return null;
			}
			IntPtr rgba = NativeBindings.WebPDecodeRGBA(lData, (UIntPtr)lData.Length, out width, out height);
			if (rgba == IntPtr.Zero)
			{
				lError = Error.DecodingFailed;
				return null;
			}
			byte[] pixels = new byte[width * height * 4];
			Marshal.Copy(rgba, pixels, 0, pixels.Length);
			NativeBindings.WebPFree(rgba);
			Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, lMipmaps);
			texture.LoadRawTextureData(pixels);
			lError = Error.Success;
			return texture;
		}
	}
}
