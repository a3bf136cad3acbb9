/*
 * List counterparts of the array helpers, plus a lazy removing filter and an emptiness test; all
 * of them work in place on the given list.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions {
    public static class ListExtensions {
        /// <summary>
        /// Only overwrites existing slots up to Count and never adds items, so an empty list stays
        /// empty.
        /// </summary>
        public static void Fill<T>(this List<T> array, T value) {
            for (var i = 0; i < array.Count; i++) {
                array[i] = value;
            }
        }

        public static void Fill<T>(this List<T> array, Func<T> gen) {
            for (var i = 0; i < array.Count; i++) {
                array[i] = gen();
            }
        }

        public static void Fill<T>(this List<T> array, Func<int, T> gen) {
            for (var i = 0; i < array.Count; i++) {
                array[i] = gen(i);
            }
        }

        /// <summary>
        /// Same swap scheme as the array version, with positions drawn from the rest of the list.
        /// </summary>
        public static void Shuffle<T>(this List<T> arr) {
            T tmp;
            for (var i = 0; i < arr.Count; i++) {
                tmp = arr[i];
                var index = RandomUtils.Range(i, arr.Count);
                arr[i] = arr[index];
                arr[index] = tmp;
            }
        }

        public static void Shuffle<T>(this List<T> arr, int startIndex, int endIndex) {
            T tmp;
            // Clamped as in the array version: a negative start becomes 0, an end past Count
            // becomes Count, and an end at or before the start means no swaps.
            var startIndex1 = startIndex > 0 ? startIndex < arr.Count ? startIndex : arr.Count - 1 : 0;
            var endIndex1 = endIndex <= arr.Count ? endIndex > startIndex1 ? endIndex : startIndex1 : arr.Count;
            for (var i = startIndex1; i < endIndex1; i++) {
                tmp = arr[i];
                var randomIndex = RandomUtils.Range(i, endIndex1);
                arr[i] = arr[randomIndex];
                arr[randomIndex] = tmp;
            }
        }

        /// <summary>
        /// Lazy: items are removed only while the result is enumerated, so stopping early leaves
        /// later matches in the list.
        /// </summary>
        public static IEnumerable<T> Fetch<T>(this List<T> list, Predicate<T> pred) {
            var i = 0;
            while (i < list.Count)
            {
                var item = list[i];
                if (pred(item)) {
                    list.RemoveAt(i);
                    yield return item;
                } else {
                    // i advances only when nothing was removed, because RemoveAt shifts the next
                    // item into slot i; for [1, 2, 4] with an even test, 2 is removed and 4 is
                    // then checked at index 1.
                    i++;
                }
            }
        }
        
        /// <summary>
        /// Returns true if this list is empty. Improves readability of calling code.
        /// </summary>
        public static bool IsEmpty<T>(this IList<T> list) {
            return list.Count == 0;
        }
    }
}
