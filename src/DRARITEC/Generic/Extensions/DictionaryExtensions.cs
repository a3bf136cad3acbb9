using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Find given key, extract value and remove from dictionary.
        /// </summary>
        /// <typeparam name="T1">Keys type</typeparam>
        /// <typeparam name="T2">Values type</typeparam>
        /// <param name="dict">Target dictionary</param>
        /// <param name="key">A key to find</param>
        /// <returns>Found value or exception when key not found</returns>
        /// <exception cref="KeyNotFoundException"></exception>
        public static T2 Fetch<T1, T2>(this Dictionary<T1, T2> dict, T1 key)
        {
            //will throw KeyNotFoundException when key can't be found by default
            var value = dict[key];
            // The value is read before removal, so a missing key throws and leaves the dictionary
            // unchanged.
            dict.Remove(key);
            return value;
        }

        /// <summary>
        /// Find key of value in dictionary 
        /// </summary>
        /// <typeparam name="TKey">Key types which could be any</typeparam>
        /// <typeparam name="TValue">Value types to find a key for</typeparam>
        /// <param name="dict">Dictionary to find key for value</param>
        /// <param name="value">Value to find key for</param>
        /// <returns>Key corresponds to value if found</returns>
        /// <exception cref="KeyNotFoundException">Thrown if value is not found</exception>
        public static TKey GetKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TValue value)
        {
            // This check lets a missing value throw rather than return default(TKey), which could
            // be a real key.
            if (!dict.ContainsValue(value))
            {
                throw new KeyNotFoundException("Just kidding, value is not found: " + value);
            }
            // With several keys holding the value, the first in enumeration order is returned; null
            // values compare like ContainsValue does.
            return dict.ToList().FirstOrDefault(kvp => EqualityComparer<TValue>.Default.Equals(kvp.Value, value)).Key;
        }

        /// <summary>
        /// Modify existing value or create new if not exists
        /// </summary>
        /// <param name="dict">Dictionary to modify or create value</param>
        /// <param name="newKey">A key to use for modifying or creating value</param>
        /// <param name="newValue">A value to set</param>
        /// <typeparam name="TKey">Key types which could be any</typeparam>
        /// <typeparam name="TValue">Value types to set</typeparam>
        public static void ModifyOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey newKey, TValue newValue)
        {
            // The indexer would already add or replace; either way an existing key gets
            // overwritten.
            if (dict.ContainsKey(newKey))
            {
                dict[newKey] = newValue;
            }
            else
            {
                dict.Add(newKey, newValue);
            }
        }

        /// <summary>
        /// Modify existing or create new <see cref="List{T}"/> to collect values in runtime
        /// </summary>
        /// <param name="dict">Dictionary to modify or create list in</param>
        /// <param name="newKey">A key to find corresponding list of values</param>
        /// <param name="newValue">A value to add to list</param>
        /// <typeparam name="TKey">Key types which could be any</typeparam>
        /// <typeparam name="TValue">Value types to collect</typeparam>
        public static void ModifyOrAdd<TKey, TValue>(this Dictionary<TKey, List<TValue>> dict, TKey newKey, TValue newValue)
        {
            if (dict.ContainsKey(newKey))
            {
                // A key mapped to a null list gets a fresh list instead of throwing on Add.
                if (dict[newKey] != null)
                {
                    dict[newKey].Add(newValue);
                }
                else
                {
                    dict[newKey] = new List<TValue> { newValue };
                }
            }
            else
            {
                dict.Add(newKey, new List<TValue> { newValue });
            }
        }

        /// <summary>
        /// Build a string from keys and values of the any dictionary object
        /// </summary>
        /// <typeparam name="TKey">Key types which could be any</typeparam>
        /// <typeparam name="TValue">Value types to find a key for</typeparam>
        /// <param name="source">Dictionary to stringify</param>
        /// <returns>''(key1, value1), (key2, value2), ...''</returns>
        public static string ShowAsString<TKey, TValue>(this Dictionary<TKey, TValue> source)
        {
            // Each pair ends with ", " and the trailing one is cut after the closing bracket is
            // added, so an empty dictionary gives "[]".
            var str = "[";
            foreach (var kvp in source)
            {
                // Repeated concatenation copies the whole string each time, so cost grows with the
                // square of the entry count.
                str = str + string.Format("('{0}', '{1}'), ", kvp.Key, kvp.Value);
            }
            str = str + "]";
            // Replace removes every ", ]" in the text, including any that occur inside a key or
            // value.
            return str.Replace(", ]", "]");
        }

        /// <summary>
        /// Build a string from keys and collection values of the any dictionary object
        /// </summary>
        /// <typeparam name="TKey">Key types which could be any</typeparam>
        /// <typeparam name="TValue">Value types to find a key for</typeparam>
        /// <param name="source">Dictionary to stringify</param>
        /// <returns>''(key1, value1, value2...), (key2, value2, value3..), ...''</returns>
        public static string ShowAsString<TKey, TValue>(this Dictionary<TKey, List<TValue>> source)
        {
            var str = "[";
            foreach (var kvp in source)
            {
                // A null list value throws here, because the list is stringified via the
                // enumerable overload.
                str = str + string.Format("('{0}', '{1}'), ", kvp.Key, kvp.Value.ShowAsString());
            }
            str = str + "]";
            return str.Replace(", ]", "]");
        }
    }
}
