/*
 * Tests the scene system in two parts. The first test shows that a scene change fires its start
 * event at once and loads the registered Empty scene before MainScene. The change completes only
 * after the test reports the scene as loaded. The second test checks SceneId equality, its name
 * and its number.
 */
using System;
using System.Collections.Generic;
using DRARITEC.ScenesSystem;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Scenes
{
    public class ScenesSystemTests : EngineTest
    {
        [Fact]
        public void ChangesSceneThroughTheEmptySceneAndTellsTheSubscriber()
        {
            var loads = new List<string>();
            SceneManager.Register("Empty", () => loads.Add("Empty"));
            SceneManager.Register("MainScene", () => loads.Add("MainScene"));
            // The container holding the ScenesModelKeeper asset is set as SceneObject.Builder
            // before the prefab is instantiated, so it is in place when the controller wakes.
            SceneObject.Builder = new Container().RegisterInstance(Resources.Load<ScenesModelKeeper>("ScenesSystem/ScenesModelKeeper"));
            var scenes = Object.Instantiate(Resources.Load<ScenesSystemController>("ScenesSystem/ScenesSystem"));
            Object.DontDestroyOnLoad(scenes);
            scenes.SceneStartLoading += id => loads.Add("start " + id);
            scenes.SceneEndLoading += id => loads.Add("end " + id);
            scenes.SceneInited += id => loads.Add("inited " + id);

            var done = false;
            // Only the start event fires inside this call; the Empty and MainScene loads happen
            // during the engine frames run below.
            scenes.ChangeScene(SceneId.MainScene).Subscribe(_ => { }, () => done = true);
            Assert.Equal(new[] { "start MainScene" }, loads);
            EngineDriver.Run(3);
            // The observable completes only once SceneLoaded is called with the current id, and
            // that call raises end and then inited, as the expected list shows.
            scenes.SceneLoaded(scenes.GetCurrentSneneId());

            Assert.True(done);
            Assert.Equal(new[] { "start MainScene", "Empty", "MainScene", "end MainScene", "inited MainScene" }, loads);
            Assert.Null(scenes.GetMainBundlePath(new SceneId()));
        }

        [Fact]
        public void SceneIdsCompareByNumber()
        {
            Assert.True(SceneId.None == new SceneId());
            Assert.True(SceneId.None != SceneId.MainScene);
            Assert.Equal("MainScene", SceneId.MainScene.ToString());
            Assert.Equal(1, SceneId.MainScene.GetId());
        }
    }
}
