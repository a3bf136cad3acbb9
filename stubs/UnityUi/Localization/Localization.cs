// Stand-in for the UnityUi library's Localization: texts by key from the table Resources/Localization
// (';'-separated; a header "Key;<language>;..." then one row per key). The first language is current
// until SetLanguage names another column; Get gives null for a key the table lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityUi.Localization
{
    public static class Localization
    {
        private const string TablePath = "Localization";

        private static Dictionary<string, string[]> _rows;
        private static string[] _languages;
        private static int _column = 1;

        static Localization()
        {
            EngineDriver.Resetting += () =>
            {
                _rows = null;
                _column = 1;
            };
        }

        public static void SetLanguage(string language)
        {
            Load();
            var column = Array.IndexOf(_languages, language);
            _column = column > 0 ? column : 1;
        }

        public static string Get(string key)
        {
            Load();
            return key != null && _rows.TryGetValue(key, out var row) && _column < row.Length ? row[_column] : null;
        }

        private static void Load()
        {
            if (_rows != null)
                return;
            var asset = Resources.Load<TextAsset>(TablePath);
            var lines = asset == null ? new string[0] : asset.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
            _languages = lines.Length == 0 ? new string[0] : lines[0].Split(';');
            _rows = lines.Skip(1).Select(l => l.Split(';')).GroupBy(r => r[0]).ToDictionary(g => g.Key, g => g.First());
        }
    }
}
