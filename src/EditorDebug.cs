/*
 * Provides Unity logging wrappers that exist only in editor builds: `Conditional("UNITY_EDITOR")`
 * removes each call, arguments included, wherever that symbol is not defined at the call site.
 */
using System.Diagnostics;

public static class EditorDebug
{
    [Conditional("UNITY_EDITOR")]
    public static void Log(object msg, UnityEngine.Object context = null)
    {
        UnityEngine.Debug.Log(msg, context);
    }

    [Conditional("UNITY_EDITOR")]
    public static void LogError(object msg, UnityEngine.Object context = null)
    {
        UnityEngine.Debug.LogError(msg, context);
    }

    [Conditional("UNITY_EDITOR")]
    public static void LogWarning(object msg, UnityEngine.Object context = null)
    {
        UnityEngine.Debug.LogWarning(msg, context);
    }
}
