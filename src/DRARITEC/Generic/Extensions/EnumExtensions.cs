/*
 * Enum helpers: a parse that reports failure instead of throwing, a lister of the members whose
 * bits a flags value shares, and the union of all bits of a [Flags] type.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The receiver is not used; T picks the type, and any exception from Enum.Parse, including
        /// one for a T that is not an enum, yields false with default(T).
        /// </summary>
        public static bool TryParse<T>(this Enum theEnum, string valueToParse, out T returnValue)
        {
            try
            {
                returnValue = (T)Enum.Parse(typeof(T), valueToParse);
                return true;
            }
            catch (Exception)
            {
                returnValue = default(T);
                return false;
            }
        }

        public static string BeautyToString<T>(this T lc) where T : struct, IConvertible
        {
            var list = new List<string>();
            var lcFlags = lc.ToInt32(null);
            foreach (T elem in Enum.GetValues(typeof(T)))
            {
                var fValue = elem.ToInt32(null);
                // Any overlap counts, so with A = 1 and AB = 3 the value A lists both names; a
                // zero-valued member never matches.
                if ((lcFlags & fValue) != 0)
                {
                    list.Add(elem.ToString());
                }
            }
            return string.Join(", ", list.ToArray());
        }

        public static int FullFlags(this Enum enumType)
        {
            Type t = enumType.GetType();
            if (!t.IsDefined(typeof(FlagsAttribute), false))
                return 0;
            // Every bit some member sets; for example None, A, B and C give 7.
            var flags = 0;
            foreach (var value in Enum.GetValues(t))
                flags |= Convert.ToInt32(value);
            return flags;
        }
    }
}
