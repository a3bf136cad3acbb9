// Stand-in for Unity's UnityEngine.Texture and Texture2D: pixels kept in memory, bottom row first.
// LoadImage decodes PNG and JPEG through StbImageSharp; nothing is uploaded to a GPU.
using System;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Only one pixel level exists: the constructor ignores mipChain and GetPixels32 ignores
    /// miplevel, always copying the full array, whereas Unity builds mip levels when mipChain is
    /// true and reads the level asked for.
    /// </summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        ARGB32 = 5
    }

    public partial class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        private Color32[] _pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            _pixels = new Color32[width * height];
        }

        public TextureFormat format { get; private set; }

        /// <summary>PNG loads as ARGB32 and JPEG as RGB24, resizing the texture to the image.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            format = data.Length > 0 && data[0] == 0x89 ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            _pixels = new Color32[width * height];
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                {
                    var i = ((height - 1 - y) * width + x) * 4;
                    _pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }

        public Color32[] GetPixels32(int miplevel)
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < width * height)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, _pixels, _pixels.Length);
        }

        public void Apply()
        {
        }
    }
}
