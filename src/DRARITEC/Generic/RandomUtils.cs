using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Utils to work with random.
	/// </summary>
	public static class RandomUtils
	{
		/// <summary>
		/// Global random.
		/// </summary>
		public static readonly System.Random Random = new System.Random();

		public static int Next()
		{
			return Random.Next();
		}
		
		public static int Next(int max)
		{
			// Result lies in 0 to max-1. A max of zero throws.
			return Next() % max;
		}
		
		public static float NextFloat()
		{
			return (float)Random.NextDouble();
		}

		/// <returns> Random int that is within a specified range </returns>
		public static int Range(int min, int max)
		{
			// Upper bound is exclusive. If min equals max, min is returned.
			return Random.Next(min, max);
		}
		
		/// <returns> Random int that is within a specified range </returns>
		public static int Range(int min, int max, Func<int, int> prob)
		{
			return Random.Range(min, max , prob);
		}

		/// <returns> Random float that is within a specified range </returns>
		public static float Range(float min, float max)
		{
			return Random.Range(min, max);
		}

		/// <returns> Random enum value. </returns>
		public static T Enum<T>()
		{
			return Random.Enum<T>();
		}

		/// <returns> Random T-enum value with value prob </returns>
		public static T Enum<T>(Func<T, int> prob)
		{
			return Random.Enum(prob);
		}

		/// <returns> Random value, by its probability </returns>
		public static T GetRandomWeightedValue<T>(IEnumerable<DraritecTuple<T, int>> weightedValues)
		{
			// The draw falls in 0 to total-1. With no entries the total is 0, the draw is 0 and
			// default(T) is returned.
			var totalWeight = 0;
			var entries = weightedValues.ToArray();
			foreach (var v in entries)
				totalWeight += v.Second;

			entries.Shuffle();

			var rangeValue = Range(0, totalWeight);

			return GetValueForRangeOrDefault(entries, rangeValue);
		}
		
		/// <summary>
		/// Entries with weight zero or less get no span. The others cover consecutive spans:
		/// weights 2 and 3 cover 0–2 and 2–5. A value past the last span returns default(T).
		/// </summary>
		public static T GetValueForRangeOrDefault<T>(IEnumerable<DraritecTuple<T, int>> ranges, int value)
		{
			var rangeTuples = ranges.Where(t => t.Second > 0).ToList();

			var totalValue = 0;
			for (var i = 0; i < rangeTuples.Count; i++)
			{
				var rangeValue = rangeTuples[i].First;
				
				var min = totalValue;
				var max = totalValue += rangeTuples[i].Second;

				if (value.IsWithinRange(min, max, MathUtils.IncludeBoundaries.Lower))
					return rangeValue;
			}

			return default(T);
		}
	}
}
