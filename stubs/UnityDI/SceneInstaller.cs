// Stand-in for the UnityDI installer base: a scene component that registers the game's services in a
// container when the scene wakes.
using UnityEngine;

namespace UnityDI.SceneObjectBinding.Installers
{
    public abstract class SceneInstaller : MonoBehaviour
    {
        protected abstract void InstallBindings(Container container);

        protected virtual void Awake()
        {
            InstallBindings(new Container());
        }
    }
}
