using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// As <see cref="IEnumerable{T}"/> source can be null, extension methods for it allow to deal wull nullable enumerable
    /// and follows Maybe Monad encapsulation approach.
    /// </summary>
    public static class MaybeIEnumerable
    {
        /// <summary>
        /// Performs an action on each item
        /// </summary>
        /// <param name="source">An enumerable instance</param>
        /// <param name="action">Action to perform</param>
        /// <returns>The enumerable itself or null</returns>
        public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source,
            System.Action<TSource> action)
        {
            // A null source skips the action and is returned unchanged, so the result can still be
            // null.
            if (source != null)
            {
                foreach (var item in source)
                {
                    action(item);
                }
            }

            return source;
        }

        /// <summary>
        /// Performs an action on each item including an item index
        /// </summary>
        /// <param name="source">An enumerable instance</param>
        /// <param name="action">Action to perform</param>
        /// <returns>The enumerable itself or null</returns>
        public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> source,
            System.Action<TSource, int> action)
        {
            if (source != null)
            {
                // The index counts items in enumeration order, starting at 0, so an unordered
                // source gives unordered indexes.
                var idx = 0;
                foreach (var item in source)
                {
                    action(item, idx++);
                }
            }

            return source;
        }

        /// <summary>
        /// Projects each element of a sequence into a new form.
        /// </summary>
        /// <typeparam name="TSource">The type of source elements</typeparam>
        /// <typeparam name="TResult">The type of result elements</typeparam>
        /// <param name="source">A sequence of values</param>
        /// <param name="action">A transform function to apply to each element</param>
        /// <returns>An <see cref="IEnumerable{TResult}"/> where each element is a result of <see cref="action"/> projection or null when the
        /// source is null</returns>
        public static IEnumerable<TResult> Map<TSource, TResult>(this IEnumerable<TSource> source,
            Func<TSource, TResult> action)
        {
            // Select is deferred, so the action runs only when the result is enumerated, and may
            // run again on each enumeration.
            return source == null ? (IEnumerable<TResult>) null : source.Select(action);
        }

        /// <summary>
        /// Returns a value from n-th position (index) found from beginning of an enumerable otherwise null
        /// </summary>
        /// <typeparam name="T">Type of value stored in the enumerable</typeparam>
        /// <param name="source">An enumerable to search</param>
        /// <param name="index">An index of value (position counting from 0)</param>
        /// <returns>A value from 'index + 1' position from beginning of enumerable otherwise null</returns>
        public static T ByIndex<T>(this IEnumerable<T> source, int index) where T : class
        {
            // Unlike the other helpers here this one has no null guard, so a null source throws;
            // non-list sources are copied in full first.
            var list = source as IList<T> ?? source.ToList();
            // A negative index passes this check and makes the indexer throw; for example count 3
            // with index 3 gives default, with index 2 gives the last item.
            return list.Count >= index + 1 ? list[index] : default(T);
        }
    }
}
