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

            // The copy is made from the shared material, since reading renderer.material would
            // make an instance of its own. The copy is assigned and kept, so that OnDestroy can
            // free it.
            _materialCopy = new Material(renderer.sharedMaterial);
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
