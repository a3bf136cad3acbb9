using UnityEngine;

namespace DRARITEC.Unity
{
    internal class SharedMaterialDetacher : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private Material _materialCopy;

        public void Awake()
        {
            Renderer renderer = null;

            renderer = GetComponent<Renderer>();
            if (renderer == null)
                return;

            // Reading renderer.material already gives this renderer its own instance. A further
            // copy is then assigned and kept, so that OnDestroy can free it.
            _materialCopy = new Material(renderer.material);
            renderer.material = _materialCopy;
        }

        public void OnDestroy()
        {
            // Materials made at runtime are not freed together with the object, so the copy is
            // destroyed here.
            if (_materialCopy != null)
                UnityEngine.Object.DestroyImmediate(_materialCopy);
        }
    }
}
