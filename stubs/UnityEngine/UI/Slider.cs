// Stand-in for Unity's UnityEngine.UI.Slider: a value kept between its limits; a change calls onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Slider : MonoBehaviour
    {
        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        public float value
        {
            get { return _value; }
            set
            {
                var clamped = Mathf.Clamp(value, _minValue, _maxValue);
                if (clamped == _value)
                    return;
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
