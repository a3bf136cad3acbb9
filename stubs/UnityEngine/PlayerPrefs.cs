// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in memory for the run. The environment variable
// UNITY_STANDIN_PLAYERPREFS may name a JSON file that is read at first use and written by Save().
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    var file = Environment.GetEnvironmentVariable("UNITY_STANDIN_PLAYERPREFS");
                    if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)))
                            _values[pair.Key] = pair.Value is long l ? (object)(int)l : pair.Value is double d ? (object)(float)d : pair.Value;
                }
                return _values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var file = Environment.GetEnvironmentVariable("UNITY_STANDIN_PLAYERPREFS");
            if (!string.IsNullOrEmpty(file))
                File.WriteAllText(file, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
