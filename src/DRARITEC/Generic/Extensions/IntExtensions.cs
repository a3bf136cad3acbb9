/*
 * Loop helpers on int: repeat an action a given number of times, or walk an inclusive range in
 * either direction, eagerly with To or lazily with EnumerateTo.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    public static class IntExtensions
    {
        public static void Times(this int value, Action action)
        {
            if(action == null) {
                // The null check runs before the loop, so a null action throws even when value is
                // 0 or negative and the loop would run no times.
                throw new ArgumentNullException();
            }
            for (var i = 0; i < value; i++)
            {
                action();
            }
        }

        public static void Times(this int value, Action<int> action)
        {
            if(action == null) {
                throw new ArgumentNullException();
            }
            for (var i = 0; i < value; i++)
            {
                action(i);
            }
        }

        public static void To(this int from, int to, Action<int> action)
        {
            if(action == null) {
                throw new ArgumentNullException();
            }
            // Both ends are included and the direction follows the arguments: 1.To(3) visits 1, 2,
            // 3 and 3.To(1) visits 3, 2, 1.
            if (from <= to)
            {
                // With to equal to int.MaxValue, i <= to is always true; i >= from ends the loop
                // once i wraps.
                for (var i = from; i <= to && i >= from; i++)
                {
                    action(i);
                }
            }
            else
            {
                for (var i = from; i >= to; i--)
                {
                    action(i);
                }
            }
        }

        public static IEnumerable<int> EnumerateTo(this int from, int to)
        {
            // Deferred: nothing runs until the result is enumerated, and there is no action to
            // check for null.
            if (from <= to)
            {
                for (var i = from; i <= to && i >= from; i++)
                {
                    yield return i; 
                }
            }
            else
            {
                for (var i = from; i >= to; i--)
                {
                    yield return i;
                }
            }
        }

        public static int PositiveOrZero(this int value)
        {
            return value >= 0 ? value : 0;
        }
    }
}
