/*
 * String helpers that remove one prefix or suffix, test for null, empty or whitespace-only text,
 * and compare or search while ignoring case.
 */
using System;

namespace DRARITEC.Generic.Extensions
{
    public static class StringExtensions
    {
        public static string TrimStart(this string str, string prefix,
            StringComparison stringComparision = StringComparison.InvariantCulture)
        {
            // Removes a single occurrence only, so "aab".TrimStart("a") gives "ab"; a null or
            // empty str comes back unchanged, and the comparison defaults to the invariant
            // culture.
            return !string.IsNullOrEmpty(str) && str.StartsWith(prefix, stringComparision)
                ? str.Substring(prefix.Length)
                : str;
        }

        public static string TrimEnd(this string str, string suffix,
            StringComparison stringComparision = StringComparison.InvariantCulture)
        {
            // The same rule applies at the end: "abb".TrimEnd("b") gives "ab".
            return !string.IsNullOrEmpty(str) && str.EndsWith(suffix, stringComparision)
                ? str.Substring(0, str.Length - suffix.Length)
                : str;
        }

        public static bool IsNotEmpty(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IsNotBlank(this string str)
        {
            // Null counts as blank, as does an empty string; the scan returns at the first
            // character that is not whitespace.
            if (str is null) return false;
            for (var i = 0; i < str.Length; i++)
            {
                if (!char.IsWhiteSpace(str[i]))
                    return true;
            }
            return false;
        }

        public static bool IsBlank(this string str)
        {
            if (str is null) return true;
            for (var i = 0; i < str.Length; i++)
            {
                if (!char.IsWhiteSpace(str[i]))
                    return false;
            }
            return true;
        }

        public static bool ContainsIgnoreCase(this string a, string b)
        {
            // Uses an ordinal comparison, unlike EqualsIgnoreCase, which uses the invariant
            // culture; a null a throws NullReferenceException.
            return a.IndexOf(b, StringComparison.OrdinalIgnoreCase) != -1;
        }

        public static bool EqualsIgnoreCase(this string a, string b)
        {
            return a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
