// Stand-in for Unity's UnityEngine.SceneManagement.Scene: a scene by name (see SceneManager).
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        private readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }

        public bool isLoaded
        {
            get { return _name != null && SceneManager.Loaded.Contains(_name); }
        }

        public bool IsValid()
        {
            return _name != null;
        }
    }
}
