// Stand-in for Unity's UnityEngine.Object: instance ids, names, Destroy/Instantiate and Unity's null rule
// (a destroyed object compares equal to null and is false as a bool).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public partial class Object
    {
        private static int _lastInstanceId;

        private readonly int _instanceId = System.Threading.Interlocked.Increment(ref _lastInstanceId);
        private string _name = string.Empty;

        internal bool IsDestroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get
            {
                var component = this as Component;
                if ((object)component != null && (object)component.gameObject != null)
                    return component.gameObject.name;
                return _name;
            }
            set
            {
                var component = this as Component;
                if ((object)component != null && (object)component.gameObject != null)
                    component.gameObject.name = value;
                else
                    _name = value;
            }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o.IsDestroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineDriver.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineDriver.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            EngineDriver.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsAlive(go))
                go.transform.root.gameObject.SetScene(EngineDriver.DontDestroyOnLoadScene);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)UnitySerialization.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)UnitySerialization.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)UnitySerialization.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)UnitySerialization.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)UnitySerialization.Clone(original, parent, true, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return UnitySerialization.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return UnitySerialization.Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return UnitySerialization.Clone(original, null, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineDriver.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                found.AddRange(go.ComponentList.Where(c => IsAlive(c) && type.IsInstanceOfType(c)
                    && (!(c is Behaviour) || ((Behaviour)c).enabled)));
            }
            return found.ToArray();
        }

        public static bool operator ==(Object x, Object y)
        {
            var xAlive = IsAlive(x);
            var yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
                return !xAlive && !yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
