// Stand-in for Master Audio's SoundGroupVariation: one voice of a Sound Group. With no audio clip here, the
// stand-in's own field _clipLength says how long a sound that does not loop keeps the voice busy.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation : MonoBehaviour
    {
        public bool AudioLoops;
        [SerializeField] private float _clipLength = 1f;
        private float _endTime;

        internal bool IsPlaying { get; private set; }
        internal Transform FollowTransform { get; private set; }

        internal void Play(Transform follow, float delay)
        {
            IsPlaying = true;
            FollowTransform = follow;
            _endTime = Time.time + delay + _clipLength;
        }

        internal void Stop()
        {
            IsPlaying = false;
            FollowTransform = null;
        }

        internal override void EngineUpdate()
        {
            if (!IsPlaying)
                return;
            if (!AudioLoops && Time.time >= _endTime)
                Stop();
            else if (FollowTransform != null)
                transform.position = FollowTransform.position;
        }
    }
}
