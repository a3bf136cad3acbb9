using DRARITEC.EntitySystem.Controllers;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityDI.SceneObjectBinding.Installers;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The composition root of MainScene: registers the game's services and the scene objects below it
    /// in a new container and makes that container the builder of every SceneObject. It sits first on
    /// the scene's root, so it wakes before the objects it registers.
    /// </summary>
    public class GameSceneInstaller : SceneInstaller
    {
        protected override void InstallBindings(Container container)
        {
            container
                .RegisterInstance(Resources.Load<UISystemModelKeeper>("UI/UISystemModelKeeper"))
                .RegisterInstance(GetComponentInChildren<BaseUIController>(true))
                .RegisterType<EntitiesController>()
                .RegisterType<BaseEntitiesController, EntitiesController>()
                .RegisterType<IEntitiesController, EntitiesController>()
                .RegisterType<IPrefabManager, PrefabManager>()
                .RegisterInstance<ILocationController>(GetComponentInChildren<LocationController>(true));
            SceneObject.Builder = container;
        }
    }
}
