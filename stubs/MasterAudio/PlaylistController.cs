// Stand-in for Master Audio's PlaylistController: the playlist that plays (by name) and its volume, which
// FadeToVolume moves over real time.
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        public float _playlistVolume = 1f;
        private float _fadeFrom;
        private float _fadeTo;
        private float _fadeStart;
        private float _fadeTime;
        private Action _fadeDone;
        private bool _fading;

        public string PlaylistName { get; private set; }

        public void StartPlaylist(string playlistName)
        {
            // Only the name is kept: Master Audio's StartPlaylist also starts the playlist's
            // songs, and none play here.
            PlaylistName = playlistName;
        }

        public void FadeToVolume(float targetVolume, float fadeTime, Action completionCallback = null)
        {
            _fadeFrom = _playlistVolume;
            _fadeTo = targetVolume;
            _fadeStart = Time.unscaledTime;
            _fadeTime = fadeTime;
            _fadeDone = completionCallback;
            _fading = true;
            if (fadeTime <= 0f)
                EngineUpdate();
        }

        internal override void EngineUpdate()
        {
            if (!_fading)
                return;
            var t = _fadeTime > 0f ? Mathf.Clamp01((Time.unscaledTime - _fadeStart) / _fadeTime) : 1f;
            _playlistVolume = Mathf.Lerp(_fadeFrom, _fadeTo, t);
            if (t < 1f)
                return;
            _fading = false;
            _fadeDone?.Invoke();
        }
    }
}
