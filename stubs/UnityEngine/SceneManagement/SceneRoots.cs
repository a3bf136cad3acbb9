// Stand-in for Unity's Scene.GetRootGameObjects: the root objects of the scene, active or not.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            var name = _name;
            return EngineDriver.Roots().Where(r => r.SceneName == name).ToArray();
        }
    }
}
