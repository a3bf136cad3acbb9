// Stand-in for Unity's GameObject.scene: the scene the object belongs to.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public Scene scene
        {
            get { return new Scene(SceneName); }
        }
    }
}
