// Stand-in for Unity's UnityEngine.UI.Button: onClick with its persistent calls and listeners (a click is
// onClick.Invoke()), interactable and its colours.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Button : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private ColorBlock _colors;
        [SerializeField] private UnityEvent _onClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return _onClick; }
        }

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
