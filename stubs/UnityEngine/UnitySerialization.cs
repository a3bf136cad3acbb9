// Part of the engine stand-in (not a Unity API): Unity's serialization rule (public fields and
// [SerializeField] private fields), used by Instantiate for its deep copy and by Resources to fill assets
// from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Follows Unity's field rule with two gaps: a field whose type is a class not marked
    /// [Serializable] still counts as serialized, and collections nested in collections are copied,
    /// though Unity serializes neither.
    /// </summary>
    internal static class UnitySerialization
    {
        private const int MaxDepth = 10;

        public static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
                return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                return false;
            var type = field.FieldType;
            // For such an unmarked class type, CloneValue falls through and hands the clone the
            // very same instance as the original, whereas Unity's Instantiate leaves that field at
            // the value the clone's own construction gave it.
            return !typeof(Delegate).IsAssignableFrom(type) && !type.IsPointer
                && !(type.IsGenericType && type.GetGenericTypeDefinition() != typeof(List<>) && !type.IsValueType);
        }

        /// <summary>The serialized fields of a type, base classes first, up to the engine's own bases.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(IsSerialized);
        }

        public static FieldInfo FindField(Type type, string name)
        {
            return SerializedFields(type).LastOrDefault(f => f.Name == name);
        }

        // ---- Instantiate ----

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if ((object)sourceGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var created = new List<GameObject>();
            EngineDriver.CreatingAssets++;
            GameObject root;
            try
            {
                root = CloneTree(sourceGo, null, map, created);
            }
            finally
            {
                EngineDriver.CreatingAssets--;
            }
            foreach (var pair in map.ToList())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);

            root.name = sourceGo.name + "(Clone)";
            foreach (var go in created)
            {
                go.IsAsset = false;
                go.SceneName = EngineDriver.ActiveSceneName;
            }
            EngineDriver.AddRoot(root);
            if ((object)parent != null)
                root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy)
                EngineDriver.PropagateActive(root, true);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(source.name);
            created.Add(go);
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf)
                go.SetActive(false);
            if (source.transform.GetType() != typeof(Transform))
                go.AddComponent(source.transform.GetType());
            var t = go.transform;
            map[source] = go;
            map[source.transform] = t;
            if ((object)parent != null)
                t.SetParent(parent, false);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;

            foreach (var c in source.ComponentList.Where(Object.IsAlive))
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                if (c is Behaviour b)
                    ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in source.transform.Children.ToList())
                CloneTree(child.gameObject, t, map, created);
            return go;
        }

        public static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var field in SerializedFields(source.GetType()))
                field.SetValue(target, CloneValue(field.GetValue(source), map, depth));
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            var type = value.GetType();
            // Past MaxDepth nesting levels a reference value is passed on shared rather than
            // copied, whereas Unity stops serializing at its depth limit, so those fields come out
            // empty in its clone.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || depth > MaxDepth)
                return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            // A List<List<int>> field, for example, is copied with each inner list duplicated, and
            // an int[][] is handled the same way through the array branch above.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (type.GetCustomAttribute<SerializableAttribute>() != null)
            {
                var copy = CreateInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        public static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- JSON ----

        [ThreadStatic] private static GameObject _prefabRoot;

        public static JsonSerializer CreateSerializer()
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new UnityContractResolver(),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                MissingMemberHandling = MissingMemberHandling.Error
            };
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new ObjectReferenceConverter());
            return JsonSerializer.Create(settings);
        }

        /// <summary>Sets the fields named in the JSON object on the target, resolving "$ref" against the prefab root.</summary>
        public static void Populate(object target, JObject fields, GameObject prefabRoot)
        {
            var previous = _prefabRoot;
            _prefabRoot = prefabRoot;
            try
            {
                var serializer = CreateSerializer();
                foreach (var property in fields.Properties())
                {
                    var field = FindField(target.GetType(), property.Name);
                    if (field == null)
                        throw new JsonSerializationException("No serialized field '" + property.Name + "' on " + target.GetType().FullName);
                    field.SetValue(target, property.Value.ToObject(field.FieldType, serializer));
                }
            }
            finally
            {
                _prefabRoot = previous;
            }
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (objectType.Namespace != null && objectType.Namespace.StartsWith("System"))
                    return base.GetSerializableMembers(objectType);
                return SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    contract.DefaultCreator = () => CreateInstance(objectType);
                return contract;
            }
        }

        /// <summary>
        /// A field that holds an engine object reads {"$ref": "Child/Path"} (an object inside the same prefab),
        /// {"$asset": "Path"} or a plain path string (an asset under Resources), or an inline object for a
        /// ScriptableObject.
        /// </summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                    return null;
                if (token.Type == JTokenType.String)
                    return Resources.Load((string)token, objectType);
                var obj = (JObject)token;
                if (obj["$asset"] != null)
                    return Resources.Load((string)obj["$asset"], objectType);
                if (obj["$ref"] != null)
                    return ResolveReference((string)obj["$ref"], objectType);
                if (typeof(ScriptableObject).IsAssignableFrom(objectType))
                    return Resources.CreateScriptableObject(objectType, obj, null);
                throw new JsonSerializationException("Cannot read a " + objectType.Name + " from " + token);
            }

            private static object ResolveReference(string path, Type objectType)
            {
                if ((object)_prefabRoot == null)
                    throw new JsonSerializationException("\"$ref\" is only valid inside a prefab: " + path);
                var t = path.Length == 0 ? _prefabRoot.transform : _prefabRoot.transform.Find(path);
                if ((object)t == null)
                    throw new JsonSerializationException("No object at '" + path + "' in prefab " + _prefabRoot.name);
                if (objectType.IsAssignableFrom(typeof(GameObject)))
                    return t.gameObject;
                var component = t.gameObject.GetComponent(objectType);
                if ((object)component == null)
                    throw new JsonSerializationException("No " + objectType.Name + " at '" + path + "' in prefab " + _prefabRoot.name);
                return component;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(value == null ? null : ((Object)value).name);
            }
        }
    }
}
