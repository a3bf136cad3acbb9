/*
 * Extension methods on the Sound enum that forward to MasterAudio, using the enum member's name as
 * the sound group name. Every method returns early, or returns false, for Sound.None, so None
 * works as "no sound". The Play variants fire and forget, either 2D, delayed, or following a
 * transform. The PlayAfterStop variants first consult IsPlaying, and the Stop variants also return
 * when no MasterAudio instance exists.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Animation;
using UnityEngine;

namespace DRARITEC.Audio
{
    public static class SoundExtensions
    {
        #region public methods

        public static void Play(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }

            MasterAudio.PlaySoundAndForget(sound.ToString());
        }

        public static void PlayWithDelay(this Sound sound, float delay)
        {
            if (sound == Sound.None)
            {
                return;
            }

            MasterAudio.PlaySoundAndForget(sound.ToString(), delaySoundTime: delay);
        }

        /// <summary>
        /// The sound follows the given transform while it plays; Stop(sound, transform) ends only
        /// that transform's instances.
        /// </summary>
        public static void Play(this Sound sound, Transform transform)
        {
            if (sound == Sound.None)
            {
                return;
            }

            MasterAudio.PlaySound3DFollowTransformAndForget(sound.ToString(), transform);
        }

        /// <summary>
        /// Plays only when IsPlaying is false, that is, when not every voice of the group is
        /// already active.
        /// </summary>
        public static void PlayAfterStop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }

            if (sound.IsPlaying())
            {
                return;
            }

            sound.Play();
        }

        public static void PlayAfterStopWithDelay(this Sound sound, float delay)
        {
            if (sound == Sound.None)
            {
                return;
            }

            if (sound.IsPlaying())
            {
                return;
            }

            sound.PlayWithDelay(delay);
        }


        public static void Stop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return;
            }

            // Returns quietly when no MasterAudio instance is present, as can be the case for
            // stops issued from OnDisable or OnDestroy.
            if (DarkTonic.MasterAudio.MasterAudio.SafeInstance == null)
            {
                return;
            }

            MasterAudio.StopAllOfSound(sound.ToString());
        }

        public static void Stop(this Sound sound, Transform transform)
        {
            if (sound == Sound.None)
            {
                return;
            }

            if (DarkTonic.MasterAudio.MasterAudio.SafeInstance == null)
            {
                return;
            }

            MasterAudio.StopSoundGroupOfTransform(transform, sound.ToString());
        }

        /// <summary>
        /// True when any variation of the group is set to loop.
        /// </summary>
        public static bool IsLoop(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return false;
            }

            return MasterAudio.GrabGroup(sound.ToString(), true).groupVariations.Any(v => v.AudioLoops);
        }

        /// <summary>
        /// True only when the group's active voice count equals its total voice count; for example,
        /// 3 voices with 2 active returns false.
        /// </summary>
        public static bool IsPlaying(this Sound sound)
        {
            if (sound == Sound.None)
            {
                return false;
            }

            var group = MasterAudio.GrabGroup(sound.ToString(), true);
            return group.TotalVoices == group.ActiveVoices;
        }

        #endregion
    }
}
