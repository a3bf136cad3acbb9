// Stand-in for Unity's UnityEngine.TextAsset and ScriptableObject.
using System;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly string _text;
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text) : this(text, Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(string text, byte[] bytes)
        {
            _text = text;
            _bytes = bytes;
        }

        public string text { get { return _text; } }
        public byte[] bytes { get { return _bytes; } }

        public override string ToString()
        {
            return _text;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineDriver.Send(instance, "Awake");
            EngineDriver.Send(instance, "OnEnable");
            return instance;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            var type = Resources.FindType(className);
            // An unknown class name gives null with no message. Unity also logs a warning that no
            // script has that name.
            return type == null ? null : CreateInstance(type);
        }
    }
}
