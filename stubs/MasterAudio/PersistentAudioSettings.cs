// Stand-in for Master Audio's PersistentAudioSettings: the mute settings, kept in PlayerPrefs (null = never set).
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class PersistentAudioSettings
    {
        public static bool? MixerMuted
        {
            get { return Get("MA_MixerMuted"); }
            set { Set("MA_MixerMuted", value); }
        }

        public static bool? MusicMuted
        {
            get { return Get("MA_MusicMuted"); }
            set { Set("MA_MusicMuted", value); }
        }

        private static bool? Get(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : (bool?)null;
        }

        private static void Set(string key, bool? value)
        {
            if (value.HasValue)
                PlayerPrefs.SetInt(key, value.Value ? 1 : 0);
            else
                PlayerPrefs.DeleteKey(key);
        }
    }
}
