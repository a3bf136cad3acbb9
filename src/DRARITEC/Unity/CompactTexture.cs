/*
 * Stores an image as encoded RGB bytes plus a separate alpha byte array, and rebuilds a Texture2D
 * on demand. Without alpha data, LoadTexture decodes the RGB bytes straight into an RGB24 texture.
 * With alpha data, it decodes the RGB into a temporary texture, copies out the pixels, and
 * overwrites each pixel's alpha from the alpha data. It then uploads the result into a new ARGB32
 * texture. Texture2D.LoadImage resizes a texture to the decoded image, so the stored width and
 * height matter mainly for the alpha path.
 */
using Boo.Lang;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Текстура, компактно хранящаяся внутри Unity приложения.
    /// RGB часть хранится сжатым изображением, альфа-канал хранится отдельно.
    /// 
    /// Используется как: compactTexture.LoadTexture()
    /// </summary>
    public class CompactTexture : ScriptableObject
    {
        /// <summary>
        /// None means one raw alpha byte per pixel; Png means an encoded image read through
        /// LoadImage.
        /// </summary>
        public enum AlphaCompression
        {
            None,
            Png,
            Zip
        }

        [SerializeField] private int _width;
        [SerializeField] private int _height;
        [SerializeField] private byte[] _rgbData;
        [SerializeField] private byte[] _alphaData;
        [SerializeField] private AlphaCompression _alphaCompression;

        /// <summary>
        /// A null or empty alpha array selects the plain RGB24 path in LoadTexture.
        /// </summary>
        public bool HasAlpha
        {
            get
            {
                return _alphaData != null && _alphaData.Length != 0;
            }
        }

        public AlphaCompression AlphaCompressionType
        {
            get
            {
                return _alphaCompression;
            }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Sum of the stored byte lengths; for example, 1000 RGB bytes and 256 alpha bytes give
        /// 1256. It reads _rgbData.Length directly, so _rgbData must be set.
        /// </summary>
        public int DataSize
        {
            get { return _rgbData.Length + (_alphaData != null ? _alphaData.Length : 0); }
        }

        public Texture2D LoadTexture()
        {
            Texture2D result;

            if (HasAlpha)
            {
                //Запихиваем RGB часть в RGB24 текстуру и вытаскиваем массив пикселей :)
                var tempRgbTexture = new Texture2D(_width, _height, TextureFormat.RGB24, false);
                if (!tempRgbTexture.LoadImage(_rgbData))
                {
                    Debug.LogError("Can't load texture data for '" + name + "'");
                }
                // Pixels come back in Unity's order, bottom row first and left to right, and the
                // alpha data must follow the same order.
                var texturePixels = tempRgbTexture.GetPixels32(0);
                
                //Тут же RGB-текстура уничтожается, т. к. из неё нам нужен только массив пикселей texturePixels
                DestroyImmediate(tempRgbTexture);
                
                // Writes alpha into texturePixels in place; the array then becomes the final
                // texture's content.
                DecompressAlpha(texturePixels);

                result = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
                result.SetPixels32(texturePixels);
                // Apply uploads the pixels to the GPU; without it, the SetPixels32 changes would
                // not reach rendering.
                result.Apply();
            }
            else
            {
                // RGB24 texture creation
                result = new Texture2D(_width, _height, TextureFormat.RGB24, false);
                // A decode failure is only logged, and the texture is still returned.
                if (!result.LoadImage(_rgbData))
                {
                    Debug.LogError("Can't load texture data for '" + name + "'");
                }
            }
            return result;
        }

        private void DecompressAlpha(Color32[] pixels)
        {
            switch (_alphaCompression)
            {
                case AlphaCompression.None:
                    DecompressAlphaNone(_width, _height, _alphaData, pixels);
                    break;
                case AlphaCompression.Png:
                    DecompressAlphaPng(_width, _height, _alphaData, pixels);
                    break;
                default:
                    Debug.LogError("Unsupported alpha compression type " + _alphaCompression);
                    break;
            }
        }

        /// <summary>
        /// Copies alpha[i] into pixel i, so the array needs at least one byte per pixel; a 4x4
        /// image needs 16 bytes. The width and height arguments are not read.
        /// </summary>
        private static void DecompressAlphaNone(int width, int height, byte[] alpha, Color32[] pixels)
        {
            for (var i = 0; i < pixels.Length; ++i)
                pixels[i].a = alpha[i];
        }

        /// <summary>
        /// Decodes the alpha image and copies the alpha component of each decoded pixel, so the
        /// image must provide at least as many pixels as the target array.
        /// </summary>
        private static void DecompressAlphaPng(int width, int height, byte[] compressed, Color32[] pixels)
        {
            // Grayscale texture creation
            var g = new Texture2D(width, height, TextureFormat.Alpha8, false);
            if (!g.LoadImage(compressed))
            {
                Debug.LogError("Can't load alpha channel");
            }

            var gpixels = g.GetPixels32(0);
            // The temporary texture is needed only for its pixel array and is released right away.
            DestroyImmediate(g);

            // Pixels grayscale to alpha
            for (var i = 0; i < pixels.Length; ++i)
                pixels[i].a = gpixels[i].a;
        }
    }
}
