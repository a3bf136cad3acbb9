// Stand-in for Unity's UnityEngine.Resources: loads the project's Resources/ folder by path without
// extension. Text files give a TextAsset; a .json file with "components" or "children" is a prefab
// (a GameObject outside the scene); any other .json fills the requested class (a ScriptableObject or
// plain class) under Unity's serialization rule. Loaded assets are cached per path, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".csv", ".xml", ".bytes", ".json", ".html", ".htm", ".yaml" };
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static string _root;

        /// <summary>Stand-in setting: extra loaders for asset kinds other stand-ins add (art, audio).</summary>
        internal static readonly List<Func<string, Type, Object>> Loaders = new List<Func<string, Type, Object>>();

        /// <summary>
        /// Stand-in setting: the folder that plays Unity's Resources. The environment variable
        /// UNITY_STANDIN_RESOURCES names it; otherwise the first "Resources" folder beside a "src" folder
        /// found upwards from the program's directory.
        /// </summary>
        public static string RootPath
        {
            get
            {
                if (_root == null)
                {
                    _root = Environment.GetEnvironmentVariable("UNITY_STANDIN_RESOURCES");
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); _root == null && dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
                            _root = Path.Combine(dir.FullName, "Resources");
                }
                return _root;
            }
            set
            {
                _root = value;
                ClearCache();
            }
        }

        internal static void ClearCache()
        {
            _cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            if (file == null)
                return Loaders.Select(l => l(path, systemTypeInstance)).FirstOrDefault(o => (object)o != null);
            return LoadFile(file, path, systemTypeInstance);
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(() => Load(path, type));
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>Every asset of the type in the folder and its subfolders, or the one file at path.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
            var files = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new[] { FindFile(path) }.Where(f => f != null).ToArray();
            var found = new List<Object>();
            foreach (var file in files)
            {
                var relative = Path.GetRelativePath(RootPath, file).Replace(Path.DirectorySeparatorChar, '/');
                var assetPath = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                var asset = TryLoadFile(file, assetPath, systemTypeInstance);
                if ((object)asset != null)
                    found.Add(asset);
            }
            return found.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cache entries are dropped here, so the object stays as it is and a later
            // Load builds a new one, whereas Unity reloads the same object from disk when it is
            // next used.
            foreach (var key in _cache.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToList())
                _cache.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation has no work to do, so nothing is unloaded and the cache keeps every
            // asset, unlike Unity, which frees assets that nothing references.
            return new AsyncOperation(null);
        }

        private static string FindFile(string path)
        {
            if (RootPath == null || string.IsNullOrEmpty(path))
                return null;
            var full = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => Array.IndexOf(TextExtensions, Path.GetExtension(f).ToLowerInvariant()) < 0)
                .ThenBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        private static Object TryLoadFile(string file, string path, Type type)
        {
            try
            {
                return LoadFile(file, path, type);
            }
            catch (InvalidCastException)
            {
                return null;
            }
        }

        private static Object LoadFile(string file, string path, Type type)
        {
            var extension = Path.GetExtension(file).ToLowerInvariant();
            var isText = TextExtensions.Contains(extension);
            if (!isText)
            {
                var other = Loaders.Select(l => l(path, type)).FirstOrDefault(o => (object)o != null);
                return (object)other != null && type.IsInstanceOfType(other) ? other : null;
            }

            if (type == typeof(TextAsset) || extension != ".json" && type.IsAssignableFrom(typeof(TextAsset)))
                return Cached(path + "|text", type, () => new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
            if (extension != ".json")
                return null;

            // A .json file whose text is not a JSON object makes JObject.Parse throw here, so
            // Load(path) fails for it, whereas Unity imports every .json file as a TextAsset;
            // asking for a TextAsset returns before this parse.
            var json = JObject.Parse(File.ReadAllText(file));
            if (json["components"] != null || json["children"] != null)
            {
                var prefab = (GameObject)Cached(path + "|prefab", typeof(GameObject), () => BuildPrefab(json, Path.GetFileNameWithoutExtension(file)));
                if (type.IsAssignableFrom(typeof(GameObject)))
                    return prefab;
                return typeof(Component).IsAssignableFrom(type) || type.IsInterface ? prefab.GetComponent(type) : null;
            }

            var script = (string)json["$script"];
            var dataType = script != null ? FindType(script) : type;
            if (dataType == null || dataType.IsAbstract || !type.IsAssignableFrom(dataType) || !typeof(ScriptableObject).IsAssignableFrom(dataType))
                return type.IsAssignableFrom(typeof(TextAsset))
                    ? Cached(path + "|text", type, () => new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) })
                    : null;
            return Cached(path + "|" + dataType.FullName, type, () => CreateScriptableObject(dataType, json, Path.GetFileNameWithoutExtension(file)));
        }

        private static Object Cached(string key, Type type, Func<Object> create)
        {
            if (!_cache.TryGetValue(key, out var asset) || !Object.IsAlive(asset))
                _cache[key] = asset = create();
            if (!type.IsInstanceOfType(asset))
                throw new InvalidCastException(key + " is not a " + type.Name);
            return asset;
        }

        internal static ScriptableObject CreateScriptableObject(Type type, JObject json, string name)
        {
            var script = (string)json["$script"];
            if (script != null)
                type = FindType(script) ?? type;
            var asset = (ScriptableObject)UnitySerialization.CreateInstance(type);
            asset.name = name ?? type.Name;
            var fields = (JObject)json.DeepClone();
            fields.Remove("$script");
            UnitySerialization.Populate(asset, fields, null);
            EngineDriver.Send(asset, "Awake");
            EngineDriver.Send(asset, "OnEnable");
            return asset;
        }

        private static GameObject BuildPrefab(JObject json, string name)
        {
            var pending = new List<KeyValuePair<object, JObject>>();
            GameObject root;
            EngineDriver.CreatingAssets++;
            try
            {
                root = BuildNode(json, null, name, pending);
            }
            finally
            {
                EngineDriver.CreatingAssets--;
            }
            foreach (var pair in pending)
                UnitySerialization.Populate(pair.Key, pair.Value, root);
            return root;
        }

        private static GameObject BuildNode(JObject node, Transform parent, string defaultName, List<KeyValuePair<object, JObject>> pending)
        {
            var go = new GameObject((string)node["name"] ?? defaultName);
            if (node["tag"] != null)
                go.tag = (string)node["tag"];
            if (node["layer"] != null)
                go.layer = (int)node["layer"];
            if ((object)parent != null)
                go.transform.SetParent(parent, false);

            foreach (JObject entry in (JArray)node["components"] ?? new JArray())
            {
                var typeName = (string)entry["type"];
                var type = FindType(typeName) ?? throw new InvalidDataException("Unknown component type " + typeName + " in prefab " + defaultName);
                var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                if (entry["enabled"] != null && component is Behaviour behaviour)
                    behaviour.enabled = (bool)entry["enabled"];
                if (entry["fields"] is JObject fields)
                    pending.Add(new KeyValuePair<object, JObject>(component, fields));
            }

            var serializer = UnitySerialization.CreateSerializer();
            if (node["localPosition"] != null)
                go.transform.localPosition = node["localPosition"].ToObject<Vector3>(serializer);
            if (node["localEulerAngles"] != null)
                go.transform.localEulerAngles = node["localEulerAngles"].ToObject<Vector3>(serializer);
            if (node["localScale"] != null)
                go.transform.localScale = node["localScale"].ToObject<Vector3>(serializer);

            foreach (JObject child in (JArray)node["children"] ?? new JArray())
                BuildNode(child, go.transform, "GameObject", pending);

            if (node["active"] != null && !(bool)node["active"])
                go.SetActive(false);
            return go;
        }

        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        /// <summary>A type by full name, or by short name when that is unique.</summary>
        internal static Type FindType(string name)
        {
            lock (_types)
            {
                if (_types.TryGetValue(name, out var known))
                    return known;
                var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                });
                var matches = all.Where(t => t.FullName == name).ToList();
                if (matches.Count == 0)
                    matches = all.Where(t => t.Name == name).ToList();
                var found = matches.Count == 1 ? matches[0] : matches.FirstOrDefault(t => t.Assembly == typeof(Resources).Assembly);
                _types[name] = found;
                return found;
            }
        }
    }
}
