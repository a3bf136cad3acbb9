/*
 * Maps ScriptableObject config types to fixed asset paths under Assets/Resources/Config/, built
 * once in the static constructor. Both lookups index the same dictionary, so asking for a type
 * that is not registered there throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Zenratia.Config;
using Meldatra.Notifications;

namespace Meldatra.Config.Editor
{
    public static class ConfigPaths
    {
        private const string ConfigPath = "Assets/Resources/Config/";
        private const string Asset      = ".asset";

        private static readonly Dictionary<Type, string> Paths;

        public static string GetPath<T>() where T : UnityEngine.ScriptableObject =>
            Paths[typeof(T)];
        
        public static string GetPath(this Type type)
        {
            // The extension overload checks the base class first, so a type that is not a
            // ScriptableObject fails with ArgumentException instead of a missing-key error.
            if (!type.IsSubclassOf(typeof(UnityEngine.ScriptableObject)))
            {
                throw new ArgumentException("Argument type is not ScriptableObject!", nameof(type));
            }
            return Paths[type];
        }
        
        /// <summary>
        /// For example, "Notifications" becomes Assets/Resources/Config/Notifications.asset.
        /// </summary>
        private static string ConfigName(string title) => 
            $"{ConfigPath}{title}{Asset}";

        static ConfigPaths()
        {
            Paths = new Dictionary<Type, string>
            {
                {typeof(ConfigNotifications), ConfigName("Notifications") },
                { typeof(FreeGameConfig), ConfigName("FreeGame")}
            };
        }
    }
}
