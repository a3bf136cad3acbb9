// Stand-in for Unity's UnityEngine.UI.Image: the sprite it shows (nothing is drawn).
namespace UnityEngine.UI
{
    public partial class Image : MonoBehaviour
    {
        [SerializeField] private Sprite _sprite;
        private Sprite _overrideSprite;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        /// <summary>The sprite shown in place of sprite while set; reads sprite when none is.</summary>
        public Sprite overrideSprite
        {
            get { return _overrideSprite != null ? _overrideSprite : _sprite; }
            set { _overrideSprite = value; }
        }
    }
}
