// Stand-in for Unity's UnityEngine.AndroidJavaProxy: a C# object handed to Java as an implementation of a
// Java interface. A Java stand-in calls it through Invoke, which runs the C# method of that name.
using System.Linq;

namespace UnityEngine
{
    public partial class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var method = GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
