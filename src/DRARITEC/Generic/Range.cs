/*
 * Integer interval, serialized by Unity through its private fields, built from text or numbers and
 * sampled at random.
 */
using System;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace DRARITEC.Generic
{
	[Serializable]
	public class Range
	{
		[SerializeField]
		private int _lower;
		
		[SerializeField]
		private int _upper;

		public int Lower
		{
			get => _lower;
			set => _lower = value;
		}

		public int Upper
		{
			get => _upper;
			set => _upper = value;
		}

		public Range(int lower, int upper)
		{
			// Bounds given in reverse order are swapped, so Range(9, 4) holds 4 to 9.
			if (upper <= lower)
			{
				Lower = upper;
				Upper = lower;
				return;
			}
			
			Lower = lower;
			Upper = upper;
		}

		public static Range Parse(string str)
		{
			str = str.Trim('(', ')');
			// A semicolon takes priority, so "(2;5)" trims to "2;5" and splits into 2 and 5; a
			// single number such as "7" gives Range(7, 7).
			var parseChar = str.IndexOf(';') != -1 ? ';' : '-';
			var values = str.Split(new[] { parseChar });
			
			if (values.Length == 1)
				return new Range(int.Parse(values[0]), int.Parse(values[0]));

			if (values.Length != 2)
				throw new FormatException();

			return new Range(int.Parse(values[0]), int.Parse(values[1]));
		}

		public int Random()
		{
			// RandomUtils.Range calls System.Random.Next(min, max), whose upper bound is
			// exclusive: Range(3, 7) yields 3 to 6, and Range(5, 5) yields 5.
			return RandomUtils.Range(_lower, _upper);
		}

		public int Random(System.Random random)
		{
			return random.Range(_lower, _upper);
		}
	}
}
