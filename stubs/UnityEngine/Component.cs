// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour. The engine's messages
// (Awake, OnEnable, Start, Update, ...) are found by name and called by EngineDriver.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return (object)_gameObject == null ? null : _gameObject.transform; } }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        internal void AttachTo(GameObject owner)
        {
            _gameObject = owner;
        }

        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return _gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { _gameObject.GetComponents(results); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { _gameObject.GetComponentsInChildren(includeInactive, results); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.BroadcastMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.SendMessageUpwards(methodName, value, options);
        }

        /// <summary>Per-frame work of a stand-in component (physics, navigation, animation); scripts use Update.</summary>
        internal virtual void EngineUpdate()
        {
        }
    }

    public partial class Behaviour : Component
    {
        private bool _enabled = true;

        internal bool Awoken;
        internal bool Started;
        internal bool EnableCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled)
                    return;
                _enabled = value;
                if (IsDestroyed || gameObject == null || gameObject.IsAsset || !gameObject.activeInHierarchy)
                    return;
                if (value)
                    EngineDriver.ActivateComponent(this);
                else
                    EngineDriver.DeactivateComponent(this, false);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !IsDestroyed && EnableCalled && gameObject.activeInHierarchy; }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This flag is only stored here and no OnGUI pass is run by the driver, while Unity uses
        /// it to decide whether to skip the GUI layout phase.
        /// </summary>
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineDriver.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = EngineDriver.InvokeMethod(this, methodName, value) as IEnumerator;
            return routine == null ? null : EngineDriver.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineDriver.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineDriver.StopCoroutines(this, c => c.Routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineDriver.StopCoroutines(this, c => c.MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineDriver.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineDriver.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineDriver.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineDriver.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineDriver.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineDriver.IsInvoking(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineDriver.IsInvoking(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
