using System.Collections.Generic;

namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// As <see cref="IDictionary{TKey,TValue}"/> source can be null, extension methods for it allow
    /// to deal wull nullable dictionary and follows Maybe Monad encapsulation approach.
    /// </summary>
    public static class MaybeIDictionary
    {
        /// <summary>
        /// Performs an action on each key and value in the dictionary
        /// </summary>
        /// <param name="source">Source dictionary storing pairs of &lt;TKey, TValue&gt; to enumerate over</param>
        /// <param name="action">Action which should be performed with key and value retrieved from the dictionary</param>
        /// <returns>The original dictionary or null dictionary</returns>
        public static IDictionary<TKey, TValue> ForEach<TKey, TValue>(this IDictionary<TKey, TValue> source,
            System.Action<TKey, TValue> action)
            where TKey : class where TValue : class
        {
            // A null dictionary is returned as is without calling the action, so chained calls
            // keep flowing on null.
            if (source != null)
            {
                foreach (var kvp in source)
                {
                    // The action must not add or remove entries, since changing the dictionary
                    // while enumerating it throws.
                    action(kvp.Key, kvp.Value);
                }
            }

            return source;
        }

        /// <summary>
        /// Returns the value of dictionary keyed by key if present; otherwise, defaultValue. 
        /// No exceptions if no key exists in dictionary.
        /// </summary>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <typeparam name="TValue">Value type of key pair</typeparam>
        /// <param name="source">A dictionary storing key pairs</param>
        /// <param name="key">A key to find</param>
        /// <param name="defaultValue">Default value for result if no key exists</param>
        /// <returns>Value for key if it exists in the dictionary otherwise provide <see cref="defaultValue"/></returns>
        public static TValue ByKey<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, TValue defaultValue)
            where TValue : class
        {
            TValue value;
            // Without the null check a null dictionary would throw here; with it, a null source
            // yields defaultValue just like a missing key.
            return source != null && source.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Returns the value of dictionary keyed by key if present; otherwise, null. 
        /// No exceptions if no key exists in dictionary.
        /// </summary>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <typeparam name="TValue">Value type of key pair</typeparam>
        /// <param name="source">A dictionary storing key pairs</param>
        /// <param name="key">A key to find</param>
        /// <returns>Value for key if it exists in the dictionary otherwise null</returns>
        public static TValue ByKeyOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key)
            where TValue : class
        {
            TValue value;
            // Same as ByKey with null as the fallback, which the class constraint on TValue
            // guarantees for default(TValue).
            return source != null && source.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
