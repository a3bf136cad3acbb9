using System;

namespace DRARITEC.Generic.Extensions
{
    public static class DoubleExtensions
    {
        // Round up to nearest integer
        public static double Ceiling(this double value)
        {
            return Math.Ceiling(value);
        }

        // Replace value with max or min
        public static double Clamp(this double value, double first, double second)
        {
            // Bounds may be given in either order; for example Clamp(5, 3, 1) gives 3, the same as
            // Clamp(5, 1, 3).
            if (first <= second)
            {
                if (value < first)
                    return first;
                if (value > second)
                    return second;
            }
            else
            {
                if (value > first)
                    return first;
                if (value < second)
                    return second;
            }
            return value;
        }

        // Round down to nearest integer
        public static double Floor(this double value)
        {
            return Math.Floor(value);
        }

        // mathematical Round
        // to nearest even number if halfway between two numbers
        public static double Round(this double value)
        {
            // Banker's rounding: 2.5 gives 2 and 3.5 gives 4.
            return Math.Round(value);
        }
    }
}
