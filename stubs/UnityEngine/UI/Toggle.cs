// Stand-in for Unity's UnityEngine.UI.Toggle: isOn; a change calls onValueChanged, its persistent calls and
// listeners.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Toggle : MonoBehaviour
    {
        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public UnityEvent<bool> onValueChanged
        {
            get { return _onValueChanged; }
        }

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

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
