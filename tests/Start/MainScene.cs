/*
 * Builds MainScene from Resources prefabs and registers the scenes the game asks for with the test
 * SceneManager, so that loading MainScene by name runs Build.
 */
using System.Linq;
using DRARITEC.Zenratia;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests.Start
{
    /// <summary>The scenes as the host registers them: the intro, MainScene whose objects wake after its installer, and the lightmaps of the Town and the Industrial zone.</summary>
    internal static class MainScene
    {
        public static void Build()
        {
            var objects = new[] { "UI/UIController", "ScenesSystem/ScenesSystem", "Audio/SoundController", "EntitySystem/Location",
                    "QuestSystem/QuestSystem", "UI/Dialog/DialogView", "Notifications/NotificationListener" }
                .Select(path =>
                {
                    var prefab = Resources.Load<GameObject>(path);
                    // The prefab is inactive while it is copied, so each instance starts inactive
                    // and does not wake before GameSceneInstaller exists; the prefab itself is
                    // switched back on right after.
                    prefab.SetActive(false);
                    var instance = Object.Instantiate(prefab);
                    prefab.SetActive(true);
                    return instance;
                }).ToList();
            new GameObject("SceneInstaller").AddComponent<GameSceneInstaller>();
            // Activation comes only after the installer is added, so the installer is set up
            // before any of these objects wake.
            objects.ForEach(o => o.SetActive(true));
        }

        public static void Register()
        {
            SceneManager.Register("Intro", () => Object.Instantiate(Resources.Load<GameObject>("Intro/GameIntro")));
            SceneManager.Register("MainScene", Build);
            // The lightmap scenes are registered with empty callbacks; loading them needs only
            // their names to resolve.
            SceneManager.Register("LightmapsTown", () => { });
            SceneManager.Register("LightmapsIndustrial", () => { });
        }
    }
}
