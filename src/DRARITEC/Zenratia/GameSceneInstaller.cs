using System.Linq;
using DRARITEC.Audio;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.ScenesSystem;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityDI.SceneObjectBinding.Installers;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The composition root of MainScene: registers the game's services and the scene's objects in a new
    /// container and makes that container the builder of every SceneObject. It wakes before the objects
    /// it registers.
    /// </summary>
    public class GameSceneInstaller : SceneInstaller
    {
        protected override void InstallBindings(Container container)
        {
            container
                .RegisterInstance(Resources.Load<UISystemModelKeeper>("UI/UISystemModelKeeper"))
                .RegisterInstance(Resources.Load<ScenesModelKeeper>("ScenesSystem/ScenesModelKeeper"))
                .RegisterInstance(FindInScene<BaseUIController>())
                .RegisterType<AudioSettings>()
                .RegisterType<EntitiesController>()
                .RegisterType<BaseEntitiesController, EntitiesController>()
                .RegisterType<IEntitiesController, EntitiesController>()
                .RegisterType<IPrefabManager, PrefabManager>()
                .RegisterInstance<ILocationController>(FindInScene<LocationController>());
            SceneObject.Builder = container;
        }

        private T FindInScene<T>() where T : Component
        {
            return gameObject.scene.GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).FirstOrDefault(c => c != null);
        }
    }
}
