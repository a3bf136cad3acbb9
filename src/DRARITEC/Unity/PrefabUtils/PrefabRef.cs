/*
 * Lets a scene hold placeholder objects that stand in for prefabs. A placeholder replaces itself
 * with an instance of its prefab in Awake, or earlier if one of the static Find helpers reaches
 * it. The instance takes the placeholder's name, parent and local placement, and listeners on the
 * placeholder receive an OnInstantiate message carrying it. The placeholder is then destroyed, so
 * the Find helpers return the live instance rather than the placeholder.
 */
using System;
using System.Linq;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Unity.PrefabUtils
{    
    public class PrefabRef : MonoBehaviour
    {
        public GameObject prefab;
        public bool dontChangeParent;
        public bool usePrefabPosition;
        /// <summary>
        /// Set before creation is attempted, so Awake does not make a second instance, even when
        /// the first attempt threw.
        /// </summary>
        private bool _instantiated;

        public static GameObject Find(string name)
        {
            var go = GameObject.Find(name);
            if (go == null)
                return null;

            if (go.GetComponent<PrefabRef>() != null)
                return go.GetComponent<PrefabRef>().Instantiate();

            return go;
        }

        public static GameObject FindChild(GameObject root, string name)
        {
            // name is a path relative to root, as Transform.Find reads it.
            var t = root.transform.Find(name);
            if (t == null)
                return null;

            if (t.gameObject.GetComponent<PrefabRef>() != null)
                return t.gameObject.GetComponent<PrefabRef>().Instantiate();

            return t.gameObject;
        }

        public static T FindComponentInChildren<T>(GameObject root) where T: Component
        {
            // A real component takes precedence; only if none is found is the first placeholder
            // whose prefab asset carries T expanded and its component returned.
            var go = GameObjectUtils.FindObjects(root, o => o.HasComponent<T>()).FirstOrDefault();
            if(go!= null)
                return go.GetComponent<T>();

            go = GameObjectUtils.FindObjects(root,
                                             o =>
                                             o.GetComponents<PrefabRef>()
                                              .Any(x => x.prefab != null && x.prefab.HasComponent<T>())).FirstOrDefault();
            if(go != null)
            {
                var pr = go.GetComponents<PrefabRef>().FirstOrDefault(x => x.prefab != null && x.prefab.HasComponent<T>());
                var i = pr.Instantiate();
                return i.GetComponent<T>();
            }

            return default(T);
        }

        void Awake()
        {
            if(!_instantiated)
                Instantiate();
        }

        /// <summary>
        /// The placeholder is destroyed immediately in every case, and the instance, or null if
        /// creation failed, is returned; an exception is logged with the placeholder's name instead
        /// of being rethrown.
        /// </summary>
        private GameObject Instantiate()
        {
            GameObject instance = null;
            _instantiated = true;
            try
            {
                instance = CreateInstance();
                if (SetupInstance(instance))
                {                    
                    gameObject.SendMessage("OnInstantiate", instance, SendMessageOptions.DontRequireReceiver);
                    Debug.Log("<color=#FF9090>Prefab '" + name + "' instantiated</color>");
                }
            }
            catch (Exception ex)
            {                
                Debug.LogError(ex.Message + " : " + gameObject.name);
            }
            
            DestroyImmediate(gameObject);
            return instance;
        }

        protected virtual GameObject CreateInstance()
        {
            // Copies the placeholder's world position and rotation; subclasses can override this
            // to create the instance another way.
            var instance = Instantiate(prefab, transform.position, transform.rotation);
            if (instance == null)
            {
                Debug.LogError(gameObject.GetPath() + " : can't create instance!");
            }

            return instance;
        }

        private bool SetupInstance(GameObject go)
        {
            if (go != null)
            {
                if (!dontChangeParent)
                    go.transform.Reparent(transform.parent);
                go.name = gameObject.name;
                if (!usePrefabPosition)
                {
                    if (transform is RectTransform && go.transform is RectTransform)
                        CopyRectTransformValues((RectTransform)transform, (RectTransform)go.transform);
                    else
                        go.transform.localPosition = transform.localPosition;
                    
                    go.transform.localRotation = transform.localRotation;
                }
                // Scale is reset to one whatever the placeholder's scale was, even when
                // usePrefabPosition is set.
                go.transform.localScale = Vector3.one;
                return true;
            }
            return false;
        }

        private static void CopyRectTransformValues(RectTransform source, RectTransform destination)
        {
            // Pivot and anchors are assigned first, because the offsets and anchored position are
            // measured from them; anchoredPosition3D, assigned last, also carries z.
            destination.pivot = source.pivot;
            destination.anchorMax = source.anchorMax;
            destination.anchorMin = source.anchorMin;
            destination.offsetMax = source.offsetMax;
            destination.offsetMin = source.offsetMin;

            destination.anchoredPosition = source.anchoredPosition;
            destination.anchoredPosition3D = source.anchoredPosition3D;
        }
    }

    
}
