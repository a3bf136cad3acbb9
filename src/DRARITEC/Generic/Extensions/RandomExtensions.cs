/*
 * Extensions on System.Random for integer and float ranges, a coin flip, and uniform and weighted
 * picks from sequences and enum types. The weighted methods share one scheme: sum every weight,
 * draw an integer in [0, total), then walk the running sum until it passes the draw, so each item
 * wins with probability weight / total. A total of zero or less gives -1 or default(T).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Extensions
{
    public static class RandomExtensions
    {
        public static int Next(this Random r, int max)
        {
            // r.Next() is non-negative and below int.MaxValue, so for a positive max the result
            // lies in [0, max); a max of 0 throws DivideByZeroException.
            return r.Next() % max;
        }

        public static float NextFloat(this Random r)
        {
            return (float)r.NextDouble();
        }

        public static bool NextBool(this Random r)
        {
            return r.NextDouble() >= 0.5;
        }

        public static float Range(this Random r, float min, float max)
        {
            // Maps NextDouble's [0, 1) onto [min, max); for example 0.25 with min 2 and max 6
            // gives 3.
            return min + (float)r.NextDouble() * (max - min);
        }

        public static int Range(this Random r, int min, int max)
        {
            return r.Next(min, max);
        }

        public static int Range(this Random r, int min, int max, Func<int, int> prob)
        {
            var total = 0;
            for (var i = min; i < max; i++)
            {
                total += prob(i);
            }

            if (total <= 0)
            {
                return -1;
            }

            // Example: weights 1, 0, 3 give a total of 4; a draw of 0 returns the first index, 1
            // to 3 return the third, and the zero-weight index is never returned.
            var rand = r.Next(total);
            total = 0;
            for (var i = min; i < max; i++)
            {
                // prob is called a second time here, so it must return the same weights as in the
                // first pass for the walk to match the drawn total.
                total += prob(i);
                if (rand < total)
                {
                    return i;
                }
            }
            return -1;
        }

        public static T Element<T>(this Random r, IEnumerable<T> elements)
        {
            // Count and then ElementAt can enumerate the sequence twice; an empty sequence returns
            // default(T).
            var count = elements.Count();
            if (count <= 0)
                return default(T);
            var index = r.Next(count);
            return elements.ElementAt(index);
        }

        public static T Element<T>(this Random r, IEnumerable<T> elements, Func<T, int> prob)
        {
            var total = 0;
            foreach (var element in elements)
            {
                total += prob(element);
            }
            if (total <= 0)
            {
                return default(T);
            }
            var rand = r.Next(total);
            total = 0;
            // elements is enumerated a second time, so it must yield the same items in the same
            // order both times.
            foreach (var element in elements)
            {
                total += prob(element);
                if (rand < total)
                {
                    return element;
                }
            }
            return default(T);
        }

        public static int ElementIndex<T>(this Random r, IEnumerable<T> elements, Func<T, int> prob)
        {
            var total = 0;
            foreach (var element in elements)
            {
                total += prob(element);
            }
            if (total <= 0)
            {
                return -1;
            }
            var rand = r.Next(total);
            total = 0;
            var index = 0;
            foreach (var element in elements)
            {
                total += prob(element);
                if (rand < total)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static T Enum<T>(this Random r)
        {
            var values = System.Enum.GetValues(typeof(T));
            var rand = r.Next(values.Length);
            return (T)values.GetValue(rand);
        }

        public static T Enum<T>(this Random r, Func<T, int> prob)
        {
            var values = System.Enum.GetValues(typeof(T));
            var total = 0;
            foreach (T value in values)
            {
                total += prob(value);
            }
            if (total <= 0)
            {
                return default(T);
            }
            var rand = r.Next(total);
            total = 0;
            foreach (T value in values)
            {
                total += prob(value);
                if (rand < total)
                {
                    return value;
                }
            }
            return default(T);
        }
    }
}
