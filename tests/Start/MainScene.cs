using DRARITEC.Zenratia;
using UnityEngine;

namespace Game.Tests.Start
{
    /// <summary>MainScene as the host builds it: the installer first on an inactive root, the scene objects below, then woken.</summary>
    internal static class MainScene
    {
        public static GameObject Build(params string[] prefabs)
        {
            var scene = new GameObject("MainScene");
            scene.SetActive(false);
            scene.AddComponent<GameSceneInstaller>();
            foreach (var prefab in new[] { "UI/UIController", "EntitySystem/Location", "QuestSystem/QuestSystem", "UI/Dialog/DialogView" })
                Object.Instantiate(Resources.Load<GameObject>(prefab), scene.transform);
            scene.SetActive(true);
            return scene;
        }
    }
}
