// Stand-in for Unity's UnityEngine.Renderer: its materials. Reading material gives the renderer its own
// copy of the shared material, once, as Unity does.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] private Material _sharedMaterial;
        private Material _material;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set { _sharedMaterial = value; }
        }

        public Material material
        {
            get
            {
                if (_material == null && _sharedMaterial != null)
                {
                    _material = new Material(_sharedMaterial);
                    _material.name = _sharedMaterial.name + " (Instance)";
                }
                return _material;
            }
            set
            {
                _sharedMaterial = value;
                _material = value;
            }
        }
    }
}
