/*
 * Looks up one dialog line's data by key in a semicolon table loaded from Resources. It remembers
 * the voice sound last started, so each new line stops the previous one before playing.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// Who says each dialog line, with the speaker's icon and the line's voice sound, read from the
    /// table Resources/Config/DialogSettings (';'-separated: Key;Speaker;Icon;Sound).
    /// </summary>
    public static class DialogSetting
    {
        private const string SettingsPath = "Config/DialogSettings";

        /// <summary>
        /// Holds the sound name last given to MasterAudio, or null after a stop; PlaySoundDialog
        /// and StopSoundDialog share it.
        /// </summary>
        private static string _playingSound;

        public static Sprite GetIcon(string key)
        {
            var icon = Column(key, 2);
            return string.IsNullOrEmpty(icon) ? null : Resources.Load<Sprite>(icon);
        }

        public static string GetSpeaker(string key)
        {
            return Column(key, 1);
        }

        public static void PlaySoundDialog(string key)
        {
            StopSoundDialog();
            _playingSound = Column(key, 3);
            if (!string.IsNullOrEmpty(_playingSound))
            {
                MasterAudio.PlaySoundAndForget(_playingSound);
            }
        }

        public static void StopSoundDialog()
        {
            if (!string.IsNullOrEmpty(_playingSound))
            {
                MasterAudio.StopAllOfSound(_playingSound);
            }
            _playingSound = null;
        }

        private static string Column(string key, int column)
        {
            var table = Resources.Load<TextAsset>(SettingsPath);
            // The table is loaded again on every call. Lines are split on '\n' with a trailing
            // '\r' trimmed, and the first row whose first cell equals the key wins. A row "k;A;B"
            // asked for column 3 gives null, because it has only three cells.
            var row = table == null ? null : table.text.Split('\n').Select(l => l.TrimEnd('\r').Split(';')).FirstOrDefault(r => r[0] == key);
            return row != null && row.Length > column ? row[column] : null;
        }
    }
}
