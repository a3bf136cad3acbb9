// Stand-in for Unity's Texture2D.blackTexture: a small texture whose pixels are all black.
namespace UnityEngine
{
    public partial class Texture2D
    {
        private static Texture2D _blackTexture;

        public static Texture2D blackTexture
        {
            get { return _blackTexture ?? (_blackTexture = new Texture2D(4, 4, TextureFormat.RGB24, false) { name = "BlackTexture" }); }
        }
    }
}
