/*
 * Reads and writes the persisted music and mixer mute flags of MasterAudio's
 * PersistentAudioSettings, turning "on" into "not muted" and back.
 */
namespace DRARITEC.Audio
{
	public class AudioSettings
	{
		public bool IsMusicOn()
		{
			var musicMuted = DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted;
			// A flag with no stored value counts as not muted, so the sound is reported on.
			return musicMuted == null || musicMuted.Value == false;
		}
		
		public bool IsSoundOn()
		{
			var mixerMuted = DarkTonic.MasterAudio.PersistentAudioSettings.MixerMuted;
			return mixerMuted == null || mixerMuted.Value == false;
		}

		public void ChangeMusicSettings(bool enabled)
		{
			DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted = !enabled;
		}
		
		public void ChangeSoundSetting(bool enabled)
		{
			DarkTonic.MasterAudio.PersistentAudioSettings.MixerMuted = !enabled;
		}
	}
}
