/*
 * Wraps a MasterAudio PlaylistController for scene code. It starts a playlist only when the name
 * differs from the current one, and it fades the volume over one second relative to the volume
 * captured at Start.
 */
using DarkTonic.MasterAudio;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Audio
{
	public class MusicController : SceneObject
	{
		[SerializeField] private PlaylistController _playlistController;

		private float _playlistDefaultVolume;
		
		[Dependency]
		public AudioSettings AudioSettings {private get; set;}

		public void Start()
		{
			DontDestroyOnLoad(_playlistController);
			// FadeIn and FadeToVolume scale from this captured value, so Start must run before
			// either of them.
			_playlistDefaultVolume = _playlistController._playlistVolume;
		}

		public void PlaylistSwitched(string playlist)
		{
			if (_playlistController.PlaylistName != playlist)
			{
				_playlistController.StartPlaylist(playlist);	
			}
		}

		public void FadeOut()
		{
			_playlistController.FadeToVolume(0, 1, null);
		}

		public void FadeIn()
		{
			_playlistController.FadeToVolume(_playlistDefaultVolume, 1, null);

		}
		
		public void FadeToVolume(float volume)
		{
			_playlistController.FadeToVolume(_playlistDefaultVolume * volume, 1, null);
		}
	}
}
