// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass. There is no Java VM: every
// construction, call and field read is recorded in Calls (cleared by EngineDriver.Reset), and is answered
// by the handler registered for the Java class name in Handlers, else by the default value of the type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>One recorded call; Method is "&lt;init&gt;" for a constructor and the field name for a field read.</summary>
        public sealed class JavaCall
        {
            public AndroidJavaObject Target;
            public string ClassName;
            public string Method;
            public object[] Args;
        }

        /// <summary>Stand-in record of the calls made since the last Reset.</summary>
        public static readonly List<JavaCall> Calls = new List<JavaCall>();

        /// <summary>Stand-in setting: per Java class name, answers (method or field name, arguments) to calls.</summary>
        public static readonly Dictionary<string, Func<string, object[], object>> Handlers = new Dictionary<string, Func<string, object[], object>>();

        static AndroidJavaObject()
        {
            EngineDriver.Resetting += () => Calls.Clear();
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Invoke("<init>", args);
        }

        private protected AndroidJavaObject()
        {
        }

        /// <summary>The Java class name this proxy stands for.</summary>
        public string ClassName { get; private protected set; }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(Invoke(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(Invoke(methodName, args));
        }

        public T Get<T>(string fieldName)
        {
            return Answer<T>(Invoke(fieldName, new object[0]));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(Invoke(fieldName, new object[0]));
        }

        public void Dispose()
        {
        }

        private object Invoke(string method, object[] args)
        {
            Calls.Add(new JavaCall { Target = this, ClassName = ClassName, Method = method, Args = args });
            return Handlers.TryGetValue(ClassName, out var handler) ? handler(method, args) : null;
        }

        private static T Answer<T>(object value)
        {
            return value is T typed ? typed : default(T);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            ClassName = className;
        }
    }
}
