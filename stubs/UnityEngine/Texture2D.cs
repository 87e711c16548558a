// Stand-in for UnityEngine's Texture2D (Unity is not available here): a readable RGBA32 pixel buffer,
// row 0 at the bottom as in Unity; images are read and written with StbImageSharp / StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGBA32 = 4,
	}

	public class Texture2D : Texture
	{
		byte[] _data;	// RGBA, 4 bytes a pixel

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			_data = new byte[width * height * 4];
		}

		// out-of-range coordinates are clamped or repeated by wrapMode, as Unity does
		int Offset(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Mathf.Clamp(x, 0, width - 1);
				y = Mathf.Clamp(y, 0, height - 1);
			}
			else
			{
				x = (x % width + width) % width;
				y = (y % height + height) % height;
			}
			return (y * width + x) * 4;
		}

		static byte ToByte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }

		public Color GetPixel(int x, int y)
		{
			int o = Offset(x, y);
			return new Color(_data[o] / 255f, _data[o + 1] / 255f, _data[o + 2] / 255f, _data[o + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color color)
		{
			int o = Offset(x, y);
			_data[o] = ToByte(color.r);
			_data[o + 1] = ToByte(color.g);
			_data[o + 2] = ToByte(color.b);
			_data[o + 3] = ToByte(color.a);
		}

		public Color[] GetPixels()
		{
			var colors = new Color[width * height];
			for (int i = 0; i < colors.Length; i++)
				colors[i] = GetPixel(i % width, i / width);
			return colors;
		}

		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < colors.Length; i++)
				SetPixel(i % width, i / width, colors[i]);
		}

		// the pixels live in memory only, nothing to upload
		public void Apply() { }

		// image rows run top to bottom, texture rows bottom to top
		byte[] FlipRows(byte[] src)
		{
			var dst = new byte[src.Length];
			int row = width * 4;
			for (int y = 0; y < height; y++)
				Buffer.BlockCopy(src, y * row, dst, (height - 1 - y) * row, row);
			return dst;
		}

		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(FlipRows(_data), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}

		public byte[] EncodeToJPG(int quality)
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(FlipRows(_data), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
			return ms.ToArray();
		}

		// resizes the texture to the image; false (texture unchanged) when the bytes are no PNG/JPG
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = image.Width;
			height = image.Height;
			_data = FlipRows(image.Data);
			return true;
		}
	}
}
