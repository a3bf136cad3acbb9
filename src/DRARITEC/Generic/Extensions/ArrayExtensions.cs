/*
 * Fills, shuffles and sorts arrays in place, never allocating a new array. The shuffles draw swap
 * positions from RandomUtils.Range, and the ranged shuffle clamps its bounds to the array before
 * swapping.
 */
using System;

namespace DRARITEC.Generic.Extensions
{
    public static class ArrayExtensions
    {
        public static void Fill<T>(this T[] array, T value)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }

        /// <summary>
        /// gen is called once per slot in index order, so a generator with state gives each slot
        /// its own value.
        /// </summary>
        public static void Fill<T>(this T[] array, Func<T> gen)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = gen();
            }
        }

        public static void Fill<T>(this T[] array, Func<int, T> gen)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = gen(i);
            }
        }

        /// <summary>
        /// Each slot is swapped with a position drawn from the rest of the array, itself included.
        /// </summary>
        public static void Shuffle<T>(this T[] arr)
        {
            T tmp;
            for (var i = 0; i < arr.Length; i++)
            {
                tmp = arr[i];
                var index = RandomUtils.Range(i, arr.Length);
                arr[i] = arr[index];
                arr[index] = tmp;
            }
        }

        public static void Shuffle<T>(this T[] arr, int startIndex, int endIndex)
        {
            T tmp;
            // Bounds are clamped: a negative start becomes 0, a start past the end becomes Length
            // - 1, an end beyond Length becomes Length, and an end at or before the start becomes
            // the start so nothing is swapped; for Length 10, Shuffle(-2, 15) works on indices 0
            // to 9.
            var startIndex1 = startIndex > 0 ? startIndex < arr.Length ? startIndex : arr.Length - 1 : 0;
            var endIndex1 = endIndex <= arr.Length ? endIndex > startIndex1 ? endIndex : startIndex1 : arr.Length;
            for (var i = startIndex1; i < endIndex1; i++)
            {
                tmp = arr[i];
                // Range draws from i inclusive to end exclusive, so swaps stay inside the rest of
                // the clamped range.
                var randomIndex = RandomUtils.Range(i, endIndex1);
                arr[i] = arr[randomIndex];
                arr[randomIndex] = tmp;
            }
        }

        // Stable comparison sort : O(source.Length^2) complexity
        public static void StableSort<T>(this T[] source, Comparison<T> comparison)
        {
            var n = source.Length;
            for (var j = 1; j < n; j++)
            {
                var key = source[j];
                var i = j - 1;
                // Insertion sort: the strict > 0 test stops at an equal element, so equal items
                // keep their order; for [2a, 1, 2b], 1 shifts to the front and 2b stops behind 2a,
                // giving [1, 2a, 2b].
                while (i >= 0 && comparison(source[i], key) > 0)
                {
                    source[i + 1] = source[i];
                    i--;
                }

                source[i + 1] = key;
            }
        }
    }
}
