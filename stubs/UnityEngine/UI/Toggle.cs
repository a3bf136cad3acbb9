// Stand-in for Unity's UnityEngine.UI.Toggle: isOn; a change calls onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Toggle : MonoBehaviour
    {
        [SerializeField] private bool _isOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (value == _isOn)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
