using DRARITEC.Animation;
using UnityEngine;

namespace DRARITEC.Audio
{
    /// <summary>
    /// Plays a sound that follows a transform of the animated object.
    /// </summary>
    public class SoundAnimationEvent : IAnimationEvent
    {
        public string StateName { get; set; }

        public float NormalizedTime { get; set; }

        public Sound Sound { get; set; }

        public Transform Source { get; set; }
    }
}
