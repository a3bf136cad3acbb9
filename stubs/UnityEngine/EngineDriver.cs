// The engine stand-in's own driver (not a Unity API): it plays Unity's player loop. Step(deltaTime) runs one
// frame: Start, Update, stand-in component updates, async operations, coroutines, LateUpdate, end-of-frame
// coroutines and the destroy queue. It also keeps the scene registry, the log and the application messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineDriver
    {
        public const float DefaultDeltaTime = 1f / 30f;
        public const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Component> _engineComponents = new List<Component>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]>();

        /// <summary>Every line that Debug wrote, with its level, since the last Reset.</summary>
        public static readonly List<KeyValuePair<LogType, string>> Log = new List<KeyValuePair<LogType, string>>();

        /// <summary>Print each log line to the console as well.</summary>
        public static bool EchoLog = true;

        internal static int CreatingAssets;
        internal static bool InFrame;

        public static string ActiveSceneName { get; set; } = "Untitled";
        public static bool QuitRequested { get; private set; }

        /// <summary>Raised after the scripts' Update in each frame; stand-ins (tweens, timers) step here.</summary>
        public static event Action FrameUpdate;

        /// <summary>Raised by Reset so that stand-ins drop their own state.</summary>
        public static event Action Resetting;

        public static void Step()
        {
            Step(DefaultDeltaTime);
        }

        public static void Step(float deltaTime)
        {
            // No FixedUpdate or physics step runs in this frame, while Unity calls FixedUpdate at
            // fixed intervals before Update.
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            // The delta is not capped here, while Unity limits Time.deltaTime to
            // Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            InFrame = true;
            try
            {
                foreach (var b in _behaviours.ToList())
                    if (b is MonoBehaviour && !b.Started && b.isActiveAndEnabled)
                    {
                        b.Started = true;
                        if (Send(b, "Start") is IEnumerator routine)
                            StartCoroutine((MonoBehaviour)b, routine, "Start");
                    }

                foreach (var b in _behaviours.ToList())
                    if (b is MonoBehaviour && b.Started && b.isActiveAndEnabled)
                        Send(b, "Update");

                foreach (var c in _engineComponents.ToList())
                    if (Object.IsAlive(c) && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled))
                        Guard(c.EngineUpdate);

                RunInvokes();
                if (FrameUpdate != null)
                    Guard(FrameUpdate);

                foreach (var op in _operations.ToList())
                    op.TryComplete();
                _operations.RemoveAll(op => op.isDone);

                foreach (var co in _coroutines.ToList())
                    if (!co.Done && !(co.Waiting is WaitForEndOfFrame) && co.IsReady())
                        Advance(co);

                foreach (var b in _behaviours.ToList())
                    if (b is MonoBehaviour && b.Started && b.isActiveAndEnabled)
                        Send(b, "LateUpdate");

                foreach (var co in _coroutines.ToList())
                    if (!co.Done && co.Waiting is WaitForEndOfFrame)
                        Advance(co);
                _coroutines.RemoveAll(co => co.Done);
            }
            finally
            {
                InFrame = false;
                FlushDestroyQueue();
            }
        }

        public static void Run(int frames)
        {
            Run(frames, DefaultDeltaTime);
        }

        public static void Run(int frames, float deltaTime)
        {
            for (var i = 0; i < frames && !QuitRequested; i++)
                Step(deltaTime);
        }

        /// <summary>Steps frames until the condition holds; false if it still fails after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = DefaultDeltaTime)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Step(deltaTime);
            }
            return condition();
        }

        /// <summary>Destroys every object and clears time, log, prefs, resources and the stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (var root in _roots.ToList())
                DestroyNow(root);
            _roots.Clear();
            _behaviours.Clear();
            _engineComponents.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _operations.Clear();
            Log.Clear();
            Time.Reset();
            QuitRequested = false;
            ActiveSceneName = "Untitled";
            PlayerPrefs.DeleteAll();
            Resources.ClearCache();
            Application.ResetStandIn();
            Resetting?.Invoke();
        }

        public static void SendApplicationFocus(bool hasFocus)
        {
            Broadcast("OnApplicationFocus", hasFocus);
        }

        public static void SendApplicationPause(bool pauseStatus)
        {
            Broadcast("OnApplicationPause", pauseStatus);
        }

        /// <summary>Application.Quit: sends OnApplicationQuit and stops Run.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            QuitRequested = true;
        }

        private static void Broadcast(string message, object value)
        {
            foreach (var b in _behaviours.ToList())
                if (b is MonoBehaviour && b.isActiveAndEnabled)
                    SendMessageTo(b, message, value);
        }

        internal static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Log.Add(new KeyValuePair<LogType, string>(type, text));
            if (EchoLog)
                Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
        }

        // ---- scene registry ----

        internal static void AddRoot(GameObject go)
        {
            if (!_roots.Contains(go))
                _roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return _roots.Where(Object.IsAlive).ToList();
        }

        /// <summary>Every live scene object, parents before children.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            return Roots().SelectMany(r => r.SelfAndDescendants(true)).ToList();
        }

        /// <summary>Destroys the root objects of one scene at once (SceneManager uses it).</summary>
        internal static void DestroyScene(string sceneName)
        {
            foreach (var root in Roots().Where(r => r.SceneName == sceneName).ToList())
                DestroyNow(root);
        }

        // ---- lifecycle ----

        internal static void ActivateComponent(Component c)
        {
            if (!(c is Behaviour b))
            {
                RegisterEngineComponent(c);
                return;
            }
            if (!_behaviours.Contains(b))
                _behaviours.Add(b);
            RegisterEngineComponent(c);
            if (!b.Awoken)
            {
                b.Awoken = true;
                if (b is MonoBehaviour)
                    Send(b, "Awake");
            }
            if (b.enabled && !b.EnableCalled && !b.IsDestroyed && b.gameObject.activeInHierarchy)
            {
                b.EnableCalled = true;
                if (b is MonoBehaviour)
                    Send(b, "OnEnable");
            }
        }

        private static void RegisterEngineComponent(Component c)
        {
            var method = c.GetType().GetMethod("EngineUpdate", BindingFlags.Instance | BindingFlags.NonPublic);
            if (method != null && method.DeclaringType != typeof(Component) && !_engineComponents.Contains(c))
                _engineComponents.Add(c);
        }

        internal static void DeactivateComponent(Behaviour b, bool stopCoroutines)
        {
            if (b.EnableCalled)
            {
                b.EnableCalled = false;
                if (b is MonoBehaviour)
                    Send(b, "OnDisable");
            }
            if (stopCoroutines && b is MonoBehaviour mb)
                StopCoroutines(mb, co => true);
        }

        internal static void PropagateActive(GameObject go, bool active)
        {
            foreach (var c in go.ComponentList.ToList())
            {
                if (active)
                    ActivateComponent(c);
                else if (c is Behaviour b)
                    DeactivateComponent(b, true);
            }
            foreach (var child in go.transform.Children.ToList())
                if (child.gameObject.activeSelf)
                    PropagateActive(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj))
                return;
            _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void FlushDestroyQueue()
        {
            var due = _destroyQueue.Where(p => p.Value <= Time.time).ToList();
            _destroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (var pair in due)
                DestroyNow(pair.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.IsAsset)
                    PropagateActive(go, false);
                DestroyTree(go);
                var parent = go.transform.parent;
                if ((object)parent != null)
                    parent.Children.Remove(go.transform);
                RemoveRoot(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is Behaviour b)
                    DeactivateComponent(b, true);
                DestroyComponent(component);
                component.gameObject.ComponentList.Remove(component);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Send(obj, "OnDisable");
                    Send(obj, "OnDestroy");
                }
                obj.IsDestroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.Children.ToList())
                DestroyTree(child.gameObject);
            foreach (var c in go.ComponentList.ToList())
                DestroyComponent(c);
            go.IsDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                if (mb.Awoken)
                    Send(mb, "OnDestroy");
            }
            c.IsDestroyed = true;
            if (c is Behaviour b)
                _behaviours.Remove(b);
            _engineComponents.Remove(c);
        }

        // ---- messages ----

        /// <summary>Calls the named message (private or public, in the type or its bases) on the target.</summary>
        internal static object Send(object target, string message, params object[] args)
        {
            var method = FindMethods(target.GetType(), message).FirstOrDefault(m => m.GetParameters().Length == args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>SendMessage: a method with one parameter takes the value, one without takes nothing.</summary>
        internal static bool SendMessageTo(object target, string message, object value)
        {
            var methods = FindMethods(target.GetType(), message);
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == 1) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null)
                return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static object InvokeMethod(object target, string methodName, object value)
        {
            var methods = FindMethods(target.GetType(), methodName);
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1))
                ?? methods.FirstOrDefault();
            if (method == null)
            {
                Debug.LogError("Trying to call " + methodName + " that does not exist on " + target.GetType().Name);
                return null;
            }
            return method.Invoke(target, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
        }

        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            var key = type.FullName + "::" + name;
            lock (_methods)
            {
                if (!_methods.TryGetValue(key, out var found))
                {
                    var list = new List<MethodInfo>();
                    for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                        list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(m => m.Name == name && !m.IsGenericMethodDefinition && list.All(o => o.GetBaseDefinition() != m.GetBaseDefinition())));
                    _methods[key] = found = list.ToArray();
                }
                return found;
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in _coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList())
                co.Done = true;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0)
                {
                    co.Done = true;
                    return;
                }
                var top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (co.Done)
                    return;
                if (!moved)
                {
                    co.Stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Wait(yielded);
                return;
            }
        }

        internal static void AddOperation(AsyncOperation operation)
        {
            _operations.Add(operation);
        }

        // ---- Invoke ----

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (var entry in _invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (entry.Repeat > 0f)
                    entry.Due += entry.Repeat;
                else
                    _invokes.Remove(entry);
                if (Object.IsAlive(entry.Owner) && entry.Owner.gameObject.activeInHierarchy)
                    Guard(() => InvokeMethod(entry.Owner, entry.Method, null));
            }
        }
    }
}
