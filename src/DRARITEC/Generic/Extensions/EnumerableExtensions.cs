/*
 * Sequence helpers: lazy Append and Prepend, random picks forwarded to RandomUtils.Random, string
 * joining, sorting into a new list, and conversions to dictionaries. The Sort variants and
 * ShowAsString return null for a null source instead of throwing, while Append, Prepend and the
 * random picks do not check for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRARITEC.Generic.Extensions
{
    public static class EnumerableExtensions
    {
        public static bool AggregateBools(this IEnumerable<bool> source)
        {
            // Aggregate without a seed throws InvalidOperationException on an empty sequence, and
            // every element is read even after a false.
            return source.Aggregate((b1, b2) => b1 && b2);
        }

        /// <summary>
        /// Deferred: source is not read until the result is enumerated, and it is read again on
        /// each enumeration.
        /// </summary>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, T element)
        {
            foreach (var item in source)
                yield return item;
            yield return element;
        }

        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, T element)
        {
            yield return element;
            foreach (var item in source)
                yield return item;
        }

        public static T RandomElement<T>(this IEnumerable<T> elements)
        {
            return RandomUtils.Random.Element(elements);
        }

        public static T RandomElement<T>(this IEnumerable<T> elements, Func<T, int> prob)
        {
            return RandomUtils.Random.Element(elements, prob);
        }

        public static int RandomIndex<T>(this IEnumerable<T> elements, Func<T, int> prob)
        {
            return RandomUtils.Random.ElementIndex(elements, prob);
        }

        public static string ShowAsString<T>(this IEnumerable<T> source)
        {
            // The default separator has no space, so {1, 2, 3} gives "[1,2,3]" and an empty
            // sequence gives "[]".
            return ShowAsString(source, ",", "[", "]");
        }

        public static string ShowAsString<T>(this IEnumerable<T> source, string sep, string bgn = null,
            string end = null)
        {
            if (source == null)
                return null;
            var builder = new StringBuilder();
            if (bgn != null)
                builder.Append(bgn);
            var it = source.GetEnumerator();
            // The first item is written without a separator, so sep appears only between items; a
            // null bgn or end is simply skipped.
            if (it.MoveNext())
            {
                builder.Append(it.Current);
                while (it.MoveNext())
                    builder.Append(sep).Append(it.Current);
            }
            if (end != null)
                builder.Append(end);
            return builder.ToString();
        }

        public static IEnumerable<T> Sort<T>(this IEnumerable<T> source)
            where T : class, IComparable
        {
            if (source == null)
                return null;
            // ToList copies, so source keeps its order; List.Sort is not stable, so equal items
            // may change places.
            var sortedEnumerable = source.ToList();
            sortedEnumerable.Sort((s1, s2) => s1.CompareTo(s2));
            return sortedEnumerable;
        }

        public static IEnumerable<T> Sort<T, T1>(this IEnumerable<T> source, Func<T, T1> selector)
            where T : class
            where T1 : class, IComparable
        {
            if (source == null)
                return null;
            var sortedEnumerable = source.ToList();
            sortedEnumerable.Sort((s1, s2) => selector(s1).CompareTo(selector(s2)));
            return sortedEnumerable;
        }

        public static IEnumerable<T> Sort<T>(this IEnumerable<T> source, Comparison<T> comparison) where T : class
        {
            if (source == null)
                return null;
            var sortedEnumerable = source.ToList();
            sortedEnumerable.Sort(comparison);
            return sortedEnumerable;
        }

        /// <summary>
        /// A null collection gives null; a key that appears twice makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>
                (this IEnumerable<DraritecTuple<TKey, TValue>> kvpCollection) =>
            kvpCollection?.ToDictionary(kvp => kvp.First, kvp => kvp.Second);

        /// <summary>
        /// No null check here: a null source throws from ToDictionary, and duplicate keys throw
        /// before the wrapper is built.
        /// </summary>
        public static ImmutableDictionary<TKey, TValue> ToImmutableDictionary<TSource, TKey, TValue>
            (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector) =>
                new ImmutableDictionary<TKey, TValue>(source.ToDictionary(keySelector, valueSelector));
    }
}
