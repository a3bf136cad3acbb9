// Stand-in for Unity's UnityEngine.UI.Button: onClick listeners (a click is onClick.Invoke()), interactable
// and its colours.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Button : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private ColorBlock _colors;

        public UnityEvent onClick { get; } = new UnityEvent();

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        public ColorBlock colors
        {
            get { return _colors; }
            set { _colors = value; }
        }
    }
}
