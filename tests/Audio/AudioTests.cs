/*
 * Checks the audio layer in the running engine. It covers spawning the sound controller prefab and
 * surviving a scene load, and playing sounds through their Sound enum group while MasterAudio
 * records each play. It also covers fading the music playlist, keeping the on/off settings, and
 * regenerating the Sound enum source file. SpawnAudio is shared by the first three tests and must
 * run before anything that needs the MasterAudio instance.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using DRARITEC.Audio;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using AudioSettings = DRARITEC.Audio.AudioSettings;
using Object = UnityEngine.Object;

namespace Game.Tests.Audio
{
    public class AudioTests : EngineTest
    {
        /// <summary>The audio object as MainScene spawns it, kept across scene loads.</summary>
        private static MasterAudio SpawnAudio()
        {
            // The container registered here builds scene objects, so AudioSettings can be supplied
            // to the spawned controller and its children.
            SceneObject.Builder = new Container().RegisterType<AudioSettings>();
            Object.Instantiate(Resources.Load<GameObject>("Audio/SoundController"));
            SceneManager.Register("Next", () => { });
            // Loading an empty registered scene leaves only the objects kept across loads. The
            // returned MasterAudio has to be one of them, while the SoundController itself is
            // gone.
            SceneManager.LoadScene("Next");
            return Object.FindObjectOfType<MasterAudio>();
        }

        [Fact]
        public void SpawnsThePersistentAudioObject()
        {
            var audio = SpawnAudio();
            Assert.NotNull(audio);
            Assert.Null(Object.FindObjectOfType<SoundController>());
            // A second spawn must not leave a copy: the search still finds the first instance, and
            // exactly one exists.
            Assert.Same(audio, SpawnAudio());
            Assert.Single(Object.FindObjectsOfType<MasterAudio>());
        }

        [Fact]
        public void PlaysAndStopsSoundsByGroup()
        {
            SpawnAudio();
            new GameObject("SwipeArea").AddComponent<soundQuicktouch>().ClikAndSound();
            Assert.True(Sound.Swipe.IsPlaying());
            Sound.Swipe.PlayAfterStop();
            Sound.None.Play();
            Sound.Swipe.Stop();
            Sound.Swipe.PlayAfterStopWithDelay(0.5f);

            // Only two Swipe entries are expected, and the second carries the 0.5 second delay.
            // Sound.None adds no entry.
            Assert.Equal(new[] { "Swipe", "Swipe" }, MasterAudio.Played.Select(p => p.SoundGroup));
            Assert.Equal(0.5f, MasterAudio.Played[1].Delay);
            Assert.False(Sound.Swipe.IsLoop());
        }

        [Fact]
        public void FadesThePlaylistAgainstItsDefaultVolume()
        {
            var music = SpawnAudio().GetComponentInChildren<MusicController>();
            var playlist = music.GetComponent<PlaylistController>();
            EngineDriver.Step(0.1f);
            music.PlaylistSwitched("Town");
            // The 0.5 target is taken relative to the playlist's default volume. After 1.2 seconds
            // the volume is 0.4, which is half of the 0.8 that FadeIn returns to at the end.
            music.FadeToVolume(0.5f);
            EngineDriver.Run(12, 0.1f);
            Assert.Equal(("Town", 0.4f), (playlist.PlaylistName, playlist._playlistVolume));
            music.FadeOut();
            EngineDriver.Run(12, 0.1f);
            music.FadeIn();
            EngineDriver.Run(12, 0.1f);
            Assert.Equal(0.8f, playlist._playlistVolume);
        }

        [Fact]
        public void KeepsTheOnOffSettings()
        {
            var settings = new AudioSettings();
            Assert.True(settings.IsMusicOn() && settings.IsSoundOn());
            settings.ChangeMusicSettings(false);
            settings.ChangeSoundSetting(false);
            Assert.False(settings.IsMusicOn() || settings.IsSoundOn());
            // Turning music off has to reach PersistentAudioSettings, not only this instance.
            Assert.True(PersistentAudioSettings.MusicMuted);
        }

        [Fact]
        public void BuildsTheSoundEnumKeepingOldNumbers()
        {
            var previous = Environment.CurrentDirectory;
            // SoundBuilder writes Assets/Scripts/Audio/Sound.cs relative to the current directory,
            // so the working directory is moved into a fresh temporary folder.
            var folder = Directory.CreateTempSubdirectory().FullName;
            Environment.CurrentDirectory = folder;
            try
            {
                var audio = Object.Instantiate(Resources.Load<GameObject>("Audio/MasterAudio"));
                audio.AddComponent<SoundBuilder>().BuildSoundsEnum();
                new GameObject("Hit", typeof(MasterAudioGroup)).transform.SetParent(audio.transform);
                new GameObject("Coin", typeof(MasterAudioGroup)).transform.SetParent(audio.transform);
                // Each build uses a new SoundBuilder. The second build sees the added Hit and Coin
                // groups, and the third runs after Hit is destroyed.
                audio.AddComponent<SoundBuilder>().BuildSoundsEnum();
                Object.DestroyImmediate(audio.transform.Find("Hit").gameObject);
                audio.AddComponent<SoundBuilder>().BuildSoundsEnum();

                var text = File.ReadAllText(Path.Combine(folder, "Assets/Scripts/Audio/Sound.cs"));
                Assert.Contains("public enum Sound", text);
                // Coin keeps 2 even though Hit, which took 1, is gone, so numbers already written
                // are kept rather than renumbered. None stays at -1.
                Assert.Contains("None=-1,\r\nSwipe=0,\r\nCoin=2\n", text);
            }
            finally
            {
                // The old directory is restored first, so the process no longer sits inside the
                // folder it then deletes.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}
