// Stand-in for Master Audio's MasterAudio component. Its Sound Groups are the MasterAudioGroup children of its
// object and their SoundGroupVariation children are the voices. Nothing is heard: each sound that starts is
// recorded in MasterAudio.Played (the stand-in's own record) and keeps its voice busy until it ends or stops.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        /// <summary>Stand-in record of every sound that started, in order; cleared by EngineDriver.Reset.</summary>
        public static readonly List<PlayedSound> Played = new List<PlayedSound>();

        static MasterAudio()
        {
            EngineDriver.Resetting += Played.Clear;
        }

        public static MasterAudio SafeInstance
        {
            get { return FindObjectOfType<MasterAudio>(); }
        }

        /// <summary>The two entries that stand for no group and a typed-in name, then the group names.</summary>
        public List<string> GroupNames
        {
            get { return new[] { "[None]", "[Type In]" }.Concat(Groups().Select(g => g.name)).ToList(); }
        }

        public static bool PlaySoundAndForget(string sType, float delaySoundTime = 0f)
        {
            return Play(sType, null, delaySoundTime);
        }

        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans)
        {
            return Play(sType, sourceTrans, 0f);
        }

        public static void StopAllOfSound(string sType)
        {
            var group = GrabGroup(sType, true);
            if (group != null)
                group.groupVariations.ForEach(v => v.Stop());
        }

        public static void StopSoundGroupOfTransform(Transform trans, string sType)
        {
            var group = GrabGroup(sType, true);
            if (group != null)
                group.groupVariations.Where(v => v.IsPlaying && v.FollowTransform == trans).ToList().ForEach(v => v.Stop());
        }

        public static MasterAudioGroup GrabGroup(string sType, bool logIfMissing = true)
        {
            var instance = SafeInstance;
            var group = instance == null ? null : instance.Groups().FirstOrDefault(g => g.name == sType);
            if (group == null && logIfMissing)
                Debug.LogError("Could not grab Sound Group '" + sType + "' because it does not exist in this scene.");
            return group;
        }

        private IEnumerable<MasterAudioGroup> Groups()
        {
            return GetComponentsInChildren<MasterAudioGroup>(true);
        }

        /// <summary>Starts the sound on the group's first free voice; false when the group is missing or all voices are busy.</summary>
        private static bool Play(string sType, Transform follow, float delay)
        {
            var group = GrabGroup(sType, true);
            var voice = group == null ? null : group.groupVariations.FirstOrDefault(v => !v.IsPlaying);
            if (voice == null)
                return false;
            voice.Play(follow, delay);
            Played.Add(new PlayedSound { SoundGroup = sType, Variation = voice.name, FollowTransform = follow, Delay = delay });
            return true;
        }

        /// <summary>Stand-in record of one sound that started.</summary>
        public sealed class PlayedSound
        {
            public string SoundGroup;
            public string Variation;
            public Transform FollowTransform;
            public float Delay;
        }
    }
}
