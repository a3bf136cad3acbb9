/*
 * Converts a SoundAnimationEvent to a serializable form and back, keeping the sound value as it is
 * and the source transform as a path from the nearest BaseAnimationController.
 */
using DRARITEC.Animation;
using UnityEngine;

namespace DRARITEC.Audio
{
    /// <summary>
    /// XML form of a SoundAnimationEvent; the source is kept as a path from the controller.
    /// </summary>
    public class AudioEventProxy
    {
        public string StateName;
        public float NormalizedTime;
        public Sound Sound;
        public string SourcePath;

        public AudioEventProxy()
        {
        }

        public AudioEventProxy(SoundAnimationEvent animationEvent)
        {
            StateName = animationEvent.StateName;
            NormalizedTime = animationEvent.NormalizedTime;
            Sound = animationEvent.Sound;
            // A null Source is saved as a null path.
            SourcePath = BaseAnimationController.GetRelativePath(animationEvent.Source);
        }

        public void LoadSettings(ref SoundAnimationEvent animationEvent, Transform root)
        {
            animationEvent.StateName = StateName;
            animationEvent.NormalizedTime = NormalizedTime;
            animationEvent.Sound = Sound;
            // FindRelative gives null for a null path, and Transform.Find gives null for a path
            // that is not found, so in both cases Source is left null.
            animationEvent.Source = BaseAnimationController.FindRelative(root, SourcePath);
        }
    }
}
