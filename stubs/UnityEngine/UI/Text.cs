// Stand-in for Unity's UnityEngine.UI.Text: its string and colour (nothing is drawn).
namespace UnityEngine.UI
{
    public partial class Text : MonoBehaviour
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = Color.white;

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
