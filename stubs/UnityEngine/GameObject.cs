// Stand-in for Unity's UnityEngine.GameObject: components, activation, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();

        private bool _activeSelf = true;
        private Transform _transform;

        /// <summary>A prefab loaded from Resources: it lives outside the scene and gets no messages.</summary>
        internal bool IsAsset;
        internal string SceneName;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            IsAsset = EngineDriver.CreatingAssets > 0;
            SceneName = IsAsset ? null : EngineDriver.ActiveSceneName;
            _transform = new Transform();
            AttachComponent(_transform);
            if (!IsAsset)
                EngineDriver.AddRoot(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as a tag in this stub; Unity throws when the tag is not defined in
        /// the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is taken as a layer in this stub; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || IsDestroyed)
                    return false;
                var parent = _transform.parent;
                return (object)parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
                return;
            var before = activeInHierarchy;
            _activeSelf = value;
            var after = activeInHierarchy;
            if (before != after && !IsAsset)
                EngineDriver.PropagateActive(this, after);
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        internal void SetScene(string sceneName)
        {
            SceneName = sceneName;
            foreach (Transform child in _transform)
                child.gameObject.SetScene(sceneName);
        }

        internal void AttachComponent(Component component)
        {
            component.AttachTo(this);
            ComponentList.Add(component);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            replacement.CopyFrom(_transform);
            ComponentList[ComponentList.IndexOf(_transform)] = replacement;
            _transform.IsDestroyed = true;
            _transform = replacement;
            replacement.AttachTo(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            if (component is Transform transformComponent)
            {
                ReplaceTransform(transformComponent);
                return component;
            }
            AttachComponent(component);
            if (!IsAsset && activeInHierarchy)
                EngineDriver.ActivateComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in ComponentList)
                if (c is T found && IsAlive(c))
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return ComponentList.FirstOrDefault(c => IsAlive(c) && type.IsInstanceOfType(c));
        }

        public Component GetComponent(string type)
        {
            return ComponentList.FirstOrDefault(c => IsAlive(c) && (c.GetType().Name == type || c.GetType().FullName == type));
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return ComponentList.Where(IsAlive).OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return ComponentList.Where(c => IsAlive(c) && type.IsInstanceOfType(c)).ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = _transform; (object)t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || IsAsset)
                    found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !IsAsset && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in _transform.Children.ToList())
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return go;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            var received = false;
            foreach (var c in ComponentList.OfType<MonoBehaviour>().ToList())
                received |= EngineDriver.SendMessageTo(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so no error is logged when nothing in the
            // hierarchy receives the message; Unity logs one under RequireReceiver.
            foreach (var go in SelfAndDescendants(false).ToList())
                go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here as well, so no error is logged when no object
            // up the chain receives the message; Unity logs one under RequireReceiver.
            for (var t = _transform; (object)t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Finds an active scene object by name, or by a path such as "Parent/Child".</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var rootName = name.Substring(0, name.IndexOf('/'));
                var rest = name.Substring(rootName.Length + 1);
                foreach (var root in EngineDriver.Roots().Where(r => r.name == rootName && r.activeInHierarchy))
                {
                    var found = root.transform.Find(rest);
                    if ((object)found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
                return null;
            }
            return EngineDriver.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return EngineDriver.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
