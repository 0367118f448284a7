// Stands in for the Unity engine: Texture2D. Pixels are kept in memory; LoadImage reads the size of a PNG or JPEG
// (the picture itself is not decoded, since nothing is drawn here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color32[] m_Pixels;
		private byte[] m_EncodedData;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Init(width, height);
			this.format = format;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap)
		{
		}

		private void Init(int w, int h)
		{
			width = Math.Max(0, w);
			height = Math.Max(0, h);
			m_Pixels = new Color32[width * height];
		}

		public TextureFormat format { get; private set; }

		public int mipmapCount
		{
			get { return 1; }
		}

		public static Texture2D whiteTexture
		{
			get
			{
				Texture2D t = new Texture2D(4, 4);
				t.SetPixels(new Color[16].Fill(Color.white));
				return t;
			}
		}

		public static Texture2D blackTexture
		{
			get
			{
				Texture2D t = new Texture2D(4, 4);
				t.SetPixels(new Color[16].Fill(Color.black));
				return t;
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
			{
				return Color.clear;
			}
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_Pixels[y * width + x];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			// This takes the nearest pixel and clamps at the edges, unlike Unity, which blends
			// four pixels and follows wrapMode.
			return GetPixel((int)(u * width), (int)(v * height));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				m_Pixels[y * width + x] = color;
			}
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = m_Pixels[i];
			}
			return result;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = colors[i];
			}
		}

		public void SetPixels32(Color32[] colors)
		{
			Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
		}

		/// <summary>
		/// This does nothing here, while Unity uploads the pixels to the graphics card.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		public bool Resize(int width, int height)
		{
			Init(width, height);
			return true;
		}

		public Rect[] PackTextures(Texture2D[] textures, int padding)
		{
			return PackTextures(textures, padding, 2048, false);
		}

		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			return PackTextures(textures, padding, maximumAtlasSize, false);
		}

		// Packs the textures in rows (tallest first) into this texture, which takes the smallest power-of-two size
		// that holds them (at most maximumAtlasSize, scaled down beyond it). The same texture given twice is
		// packed once. Gives each input's place in UV coordinates (0..1), in input order.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			Dictionary<Texture2D, RectInt> places = new Dictionary<Texture2D, RectInt>();
			List<Texture2D> unique = new List<Texture2D>();
			foreach (Texture2D t in textures)
			{
				if (t != null && !unique.Contains(t))
				{
					unique.Add(t);
				}
			}
			unique.Sort((a, b) => b.height != a.height ? b.height.CompareTo(a.height) : b.width.CompareTo(a.width));
			int size = 1;
			while (true)
			{
				places.Clear();
				int x = 0, y = 0, rowHeight = 0;
				bool fits = true;
				foreach (Texture2D t in unique)
				{
					if (x > 0 && x + t.width > size)
					{
						x = 0;
						y += rowHeight + padding;
						rowHeight = 0;
					}
					if (t.width > size || y + t.height > size)
					{
						fits = false;
						break;
					}
					places[t] = new RectInt(x, y, t.width, t.height);
					x += t.width + padding;
					rowHeight = Math.Max(rowHeight, t.height);
				}
				if (fits || size >= 8192)
				{
					break;
				}
				size *= 2;
			}
			int atlas = Math.Min(size, Math.Max(1, maximumAtlasSize));
			float scale = (float)atlas / size;
			Init(atlas, atlas);
			foreach (KeyValuePair<Texture2D, RectInt> kv in places)
			{
				// When the atlas was shrunk to maximumAtlasSize, no pixels are copied and the
				// atlas stays blank, unlike Unity, which scales the textures down.
				if (scale == 1f)
				{
					Color32[] src = kv.Key.m_Pixels;
					for (int row = 0; row < kv.Value.height; row++)
					{
						Array.Copy(src, row * kv.Value.width, m_Pixels, (kv.Value.y + row) * atlas + kv.Value.x, kv.Value.width);
					}
				}
			}
			Rect[] rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				RectInt r;
				if (textures[i] != null && places.TryGetValue(textures[i], out r))
				{
					rects[i] = new Rect((float)r.x / size, (float)r.y / size, (float)r.width / size, (float)r.height / size);
				}
			}
			return rects;
		}

		private struct RectInt
		{
			public int x, y, width, height;

			public RectInt(int x, int y, int width, int height)
			{
				this.x = x;
				this.y = y;
				this.width = width;
				this.height = height;
			}
		}

		/// <summary>
		/// Nothing is read here, while Unity copies pixels from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		// Takes the size from a PNG or JPEG header; false (and an 8x8 texture, as Unity gives) when it is neither.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ImageSize(data, out w, out h))
			{
				Init(8, 8);
				m_EncodedData = null;
				return false;
			}
			Init(w, h);
			m_EncodedData = data;
			return true;
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			return LoadImage(data);
		}

		/// <summary>
		/// The data is ignored here, while Unity fills the pixels from the raw bytes.
		/// </summary>
		public void LoadRawTextureData(byte[] data)
		{
		}

		// The bytes this texture was loaded from, when it came from a PNG.
		public byte[] EncodeToPNG()
		{
			// Pixels set since loading are not in the result, and a texture not loaded from a PNG
			// gives null, unlike Unity, which encodes the current pixels.
			if (m_EncodedData != null && m_EncodedData.Length > 8 && m_EncodedData[0] == 0x89)
			{
				return (byte[])m_EncodedData.Clone();
			}
			return null;
		}

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = 0;
			h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF)
					{
						i++;
						continue;
					}
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	internal static class ArrayFill
	{
		internal static T[] Fill<T>(this T[] array, T value)
		{
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = value;
			}
			return array;
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14,
		PVRTC_RGB2 = 30,
		PVRTC_RGBA2 = 31,
		PVRTC_RGB4 = 32,
		PVRTC_RGBA4 = 33,
		ETC_RGB4 = 34,
		ETC2_RGBA8 = 47
	}
}
