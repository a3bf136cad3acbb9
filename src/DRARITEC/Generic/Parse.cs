using System;
using System.Globalization;
using UnityEngine;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Parses text into numeric or enumerable types.
	/// </summary>
	public static class Parse
	{
		/// <summary>
		/// Converts text to a System.Float number.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <returns>The result of parsing s as a Single number.</returns>
		public static float ToFloat(this string s)
		{
			// Either separator is accepted. Input is rewritten to the current culture's decimal
			// separator before parsing, so "1.5" and "1,5" both give 1.5.
			var delim = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			s = delim == "," ? s.Replace(".", delim) : s.Replace(",", delim);
			return float.Parse(s, NumberStyles.Float);
		}
		
		/// <summary>
		/// Converts text to a System.Double number.
		/// </summary>
		public static double ToDouble(string s)
		{
			// Same separator rewrite as ToFloat.
			var delim = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			s = delim == "," ? s.Replace(".", delim) : s.Replace(",", delim);
			return double.Parse(s, NumberStyles.Float);
		}
		
		/// <summary>
		/// Converts text to a System.Int32 value.
		/// </summary>
		public static int ToInt(string s)
		{
			// Uses the current culture. A sign and surrounding whitespace are allowed; a decimal
			// point is not.
			return int.Parse(s, NumberStyles.Integer);
		}

		/// <summary>
		/// Converts text to a integer-based enum value.
		/// </summary>
		/// <typeparam name="T"> The enum type. Generic type constrained to Enum. Enum must have integer base type. </typeparam>
		/// <param name="str"> Text as integer </param>
		public static T ToEnumFromInt<T>(string str)
		{
			// Enum.ToObject keeps numbers that name no member, so unlisted numbers yield an
			// undefined value instead of failing.
			return (T)Enum.ToObject(typeof(T), int.Parse(str));
		}

		/// <summary>
		/// Converts text to an enum value.
		/// </summary>
		/// <typeparam name="T"> The enum type. Generic type constrained to Enum. </typeparam>
		/// <param name="str"> Text as enum value </param>
		public static T ToEnum<T>(string str)
		{
			// Matching ignores case, and Enum.Parse also accepts numeric text.
			return (T)Enum.Parse(typeof(T), str, true);
		}
	}
}
