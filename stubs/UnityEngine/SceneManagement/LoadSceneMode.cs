// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode and LoadSceneParameters.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public partial struct LoadSceneParameters
    {
        /// <summary>
        /// Lacks Unity's localPhysicsMode field.
        /// </summary>
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode)
        {
            loadSceneMode = mode;
        }
    }
}
