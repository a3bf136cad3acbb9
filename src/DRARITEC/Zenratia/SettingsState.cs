using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The player's settings; a new game takes the device's language with sound, music and
    /// notifications on.
    /// </summary>
    public class SettingsState
    {
        public string Lang { get; set; } = Application.systemLanguage.ToString();
        public bool SoundOn { get; set; } = true;
        public bool MusicOn { get; set; } = true;
        public bool Notifications { get; set; } = true;
    }
}
