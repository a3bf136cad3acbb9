// Stand-in for Unity's legacy UnityEngine.Animation and AnimationState. Clips are not loaded: each state
// is a serialized name, length and loop flag, added by a prefab's JSON or the stand-in's own AddClip.
// Play starts the first state; each frame a playing state's time grows by deltaTime * speed, and a state
// that does not loop stops at its length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public partial class AnimationState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public float speed = 1f;
        [NonSerialized] public float time;
        [NonSerialized] public bool enabled;
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private List<AnimationState> _states = new List<AnimationState>();

        public bool isPlaying { get { return _states.Any(s => s.enabled); } }

        /// <summary>Stand-in setup: adds a clip's state.</summary>
        public void AddClip(string name, float length, bool loop = false)
        {
            _states.Add(new AnimationState { name = name, length = length, loop = loop });
        }

        public bool Play()
        {
            var state = _states.FirstOrDefault();
            if (state == null)
                return false;
            Stop();
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var state in _states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _states.GetEnumerator();
        }

        internal override void EngineUpdate()
        {
            foreach (var state in _states.Where(s => s.enabled))
            {
                state.time += Time.deltaTime * state.speed;
                if (!state.loop && state.time >= state.length)
                    state.enabled = false;
            }
        }
    }
}
