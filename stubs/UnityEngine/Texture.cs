// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and Font: sized images whose pixels are kept in memory (no GPU), and a font asset.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		/** The size a texture loaded as an asset (blank) gets. */
		public const int BlankSize = 64;

		protected Texture()
		{
		}

		public virtual int width { get; set; } = BlankSize;
		public virtual int height { get; set; } = BlankSize;
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		Texture2D() : this(BlankSize, BlankSize)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }

		public override int width
		{
			get { return base.width; }
			set { }
		}

		public override int height
		{
			get { return base.height; }
			set { }
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, width - 1);
			y = Math.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void Apply()
		{
		}

		/** Reads from the active render target: there is no screen, so the pixels read are black. */
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, Color.black);
				}
			}
		}

		/** Takes the size from a PNG's header (other image data keeps the size); false for no data. */
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				base.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				base.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				pixels = new Color[width * height];
			}
			return true;
		}

		/** A PNG header with the texture's size (signature and IHDR chunk; no image data). */
		public byte[] EncodeToPNG()
		{
			byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
			png[16] = (byte)(width >> 24);
			png[17] = (byte)(width >> 16);
			png[18] = (byte)(width >> 8);
			png[19] = (byte)width;
			png[20] = (byte)(height >> 24);
			png[21] = (byte)(height >> 16);
			png[22] = (byte)(height >> 8);
			png[23] = (byte)height;
			return png;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}
}
