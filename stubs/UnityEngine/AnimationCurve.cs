// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: keys with tangents, evaluated as cubic
// Hermite segments and clamped to the first and last key outside their range.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public int tangentMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            tangentMode = 0;
        }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        [SerializeField] private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set { _keys = value.OrderBy(k => k.time).ToArray(); }
        }

        public int length { get { return _keys.Length; } }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
                return 0f;
            // Times before the first key or after the last key are always clamped to the end
            // values. This stub has no preWrapMode or postWrapMode, which in Unity can make a
            // curve loop or ping-pong beyond its keys.
            if (time <= _keys[0].time)
                return _keys[0].value;
            var i = 1;
            while (i < _keys.Length && _keys[i].time < time)
                i++;
            if (i == _keys.Length)
                return _keys[i - 1].value;
            var k0 = _keys[i - 1];
            var k1 = _keys[i];
            var dt = k1.time - k0.time;
            var s = (time - k0.time) / dt;
            var s2 = s * s;
            var s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
        }

        /// <summary>Sets both tangents of a key to weight times the mean slope towards its neighbours.</summary>
        public void SmoothTangents(int index, float weight)
        {
            var key = _keys[index];
            var slopes = new[] { index - 1, index + 1 }.Where(j => j >= 0 && j < _keys.Length)
                .Select(j => (_keys[j].value - key.value) / (_keys[j].time - key.time)).ToList();
            var tangent = slopes.Count == 0 ? 0f : slopes.Average() * weight;
            _keys[index].inTangent = tangent;
            _keys[index].outTangent = tangent;
        }
    }
}
