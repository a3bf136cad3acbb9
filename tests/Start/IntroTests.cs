/*
 * Drives the Intro scene, which the constructor registers and loads before each test. The first
 * test waits for the cinematic to play, presses Escape to reach the loading bar, then waits until
 * the intro object is destroyed and MainScene is active. The second test stores progress first, so
 * the same key stops and hides the cinematic within one step.
 */
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Core.Saves;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Start
{
    public class IntroTests : EngineTest
    {
        private readonly GameIntroController _intro;

        public IntroTests()
        {
            MainScene.Register();
            SceneManager.LoadScene("Intro");
            _intro = Object.FindObjectOfType<GameIntroController>();
        }

        [Fact]
        public void PlaysBothVideosThenFillsTheBarAndLoadsMainScene()
        {
            var cinematic = _intro.CinematicIntro;
            var slider = _intro.GetComponentInChildren<Slider>(true);
            EngineDriver.RunUntil(() => cinematic.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, 200, 0.1f);
            Assert.True(Time.time > 2f);
            Assert.True(_intro.transform.Find("SubTitles").gameObject.activeSelf);
            Input.SetKey(KeyCode.Escape, true);
            EngineDriver.RunUntil(() => slider.isActiveAndEnabled, 200, 0.1f);
            Assert.True(Time.time > 4f);

            // _intro compares equal to null through Unity's overloaded equality once its object is
            // destroyed by the change to MainScene.
            Assert.True(EngineDriver.RunUntil(() => _intro == null, 200, 0.1f));
            Assert.Equal(1f, slider.value);
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            // MainScene's load is expected to report the Town entity as already on the scene.
            Assert.Contains(EngineDriver.Log, l => l.Value == "Entity Town with GUID town is already on scene");
        }

        [Fact]
        public void SkipsTheCinematicOnAKeyOnceProgressIsSaved()
        {
            // An empty JSON object under the GameProgressState key is enough here for Escape to
            // stop the cinematic instead of moving on to the bar.
            PlayerPrefs.SetString(SaveKey.GameProgressState.ToString(), "{}");
            var cinematic = _intro.CinematicIntro;
            EngineDriver.RunUntil(() => cinematic.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, 200, 0.1f);
            Input.SetKey(KeyCode.Escape, true);
            EngineDriver.Step(0.1f);

            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, cinematic.GetCurrentState());
            Assert.False(cinematic.gameObject.activeSelf);
            Assert.Null(_intro.transform.Find("SubTitles"));
        }
    }
}
