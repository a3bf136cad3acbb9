using System;
using UnityEngine;

namespace DRARITEC.Generic
{
    /// <summary>
	/// Provides wide-used numeric utilities
	/// </summary>
    public static class MathUtils {
		/// <summary>
		/// Update minimum field if 'x' is lower
		/// </summary>
		/// <param name="v">a field value to be updated</param>
		/// <param name="x">a new value to use in comparison</param>
		/// <returns>Returns true if minimum is updated</returns>
		public static bool UpdateMin(ref float v, float x) {
			if (x < v) {
				v = x;
				return true;
			}
			return false;
		}
		
		public static bool UpdateMax(ref float v, float x) {
			if (x > v) {
				v = x;
				return true;
			}
			return false;
		}
		
		public static bool UpdateMin(ref int v, int x) {
			if (x < v) {
				v = x;
				return true;
			}
			return false;
		}
		
		public static bool UpdateMax(ref int v, int x) {
			if (x > v) {
				v = x;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clamp value to range.
		/// </summary>
		/// <returns>Returns clamped value.</returns>
		/// <param name="v">Value to clamp.</param>
		/// <param name="min">Inclusive range beginning.</param>
		/// <param name="max">Inclusive range end.</param>
		public static int Clamp (int v, int min, int max) {

			// When min >= max the bounds are treated as swapped. Example: Clamp(5, 10, 0) returns
			// 5, and Clamp(12, 10, 0) returns 10.
			if (min < max) {
				if (v < min)
					return min;
				if (v > max)
					return max;
				return v;
			} else {
				if (v < max)
					return max;
				if (v > min)
					return min;
				return v;
			}
		}
		
		public static float Clamp (float v, float min, float max) {

			if (min < max) {
				if (v < min)
					return min;
				if (v > max)
					return max;
				return v;
			} else {
				if (v < max)
					return max;
				if (v > min)
					return min;
				return v;
			}
		}

		/// <summary>
		/// Re-range value from one range to another
		/// </summary>
		/// <returns>Re-ranged value.</returns>
		/// <param name="v">Value to re-range.</param>
		/// <param name="x1">Lower bound of original range</param>
		/// <param name="x2">Upper bound of original range</param>
		/// <param name="y1">Lower bound of target range</param>
		/// <param name="y2">Upper bound of target range</param>
		public static float Rerange (this float v, float x1, float x2, float y1, float y2) {
			// Not clamped, and x1 == x2 divides by zero. Example: v=5 from 0..10 to 100..200 gives
			// 150.
			return (y2 - y1) * (v - x1) / (x2 - x1) + y1;
		}

		/// <summary>
		/// Re-range value from its original bounds to another
		/// </summary>
		/// <returns>Returns re-ranged value</returns>
		/// <param name="v">Value to re-range</param>
		/// <param name="x1">Lower bound of original range</param>
		/// <param name="x2">Upper bound of original range</param>
		/// <param name="y1">Lower bound of target range</param>
		/// <param name="y2">Upper bound of target range</param>
		public static float RerangeClamp (float v, float x1, float x2, float y1, float y2) {
			// The ratio is clamped to 0..1, so the result stays between y1 and y2. Example: v=15
			// from 0..10 to 0..1 gives 1.
			var res = (v - x1) / (x2 - x1);
			
			if (res < 0.0f)
				res = 0.0f;
			else if (res > 1.0f)
				res = 1.0f;
			
			return (y2 - y1) * res + y1;
		}
		
		[Obsolete]
		public static float LinearClamp (float v, float x1, float x2, float y1, float y2) {
			var res = (v - x1) / (x2 - x1);

			if (res < 0.0f)
				res = 0.0f;
			else if (res > 1.0f)
				res = 1.0f;

			return (y2 - y1) * res + y1;
		}
		
		/// <summary>
		/// Returns fractional of the specified float value
		/// </summary>
		/// <param name="v">Value to take fractional part</param>
		public static float Fpart (this float v) {
			// The cast truncates toward zero, so negative inputs give a negative part. Example:
			// -1.25 gives -0.25.
			return v - (int)v;
		}
		
		/// <summary>
		/// Normalize angle to range -PI ~ PI
		/// </summary>
		/// <param name="a">Value to normalize</param>
		/// <returns>Normalized value</returns>
		public static float AngleNormalize (float a) {
			while (a < -Math.PI) a += Mathf.PI * 2;
			while (a > Math.PI) a -= Mathf.PI * 2;
			return a;
		}
		
		/// <summary>
		/// Folds into 0..2PI, both ends inclusive. The loops run once per turn, so huge inputs are
		/// slow.
		/// </summary>
		public static float AngleNormalize2PI(float a)
		{
			while (a < 0) a += Mathf.PI * 2;
			while (a > Math.PI * 2) a -= Mathf.PI * 2;
			
			return a;
		}

		/// <summary>
		/// Finds shortest angle difference in -PI ~ PI
		/// </summary>
		/// <param name="a">First angle value</param>
		/// <param name="b">Second angle value</param>
		/// <returns>Shortest difference between angles</returns>
		public static float AngleDiff (float a, float b) {
			// Result is b minus a, folded into -PI..PI. Example: a=350°, b=10° in radians gives
			// +20°.
			return MathUtils.AngleNormalize (b - a);
		}

		/// <summary>
		/// The order of first and second does not matter. The flags choose which bounds are
		/// inclusive; None makes it fully exclusive.
		/// </summary>
		public static bool IsWithinRange(this int value, int first, int second, IncludeBoundaries include)
		{
			int lower, upper;
			if (first > second) {
				upper = first;
				lower = second;
			} else {
				upper = second;
				lower = first;
			}

			var aboveLower = (include & IncludeBoundaries.Lower) == IncludeBoundaries.Lower ? value >= lower : value > lower;
			var belowUpper = (include & IncludeBoundaries.Upper) == IncludeBoundaries.Upper ? value <= upper : value < upper;

			return aboveLower & belowUpper;
		}

		[Flags]
		public enum IncludeBoundaries
		{
			None = 0,
			Lower = 1,
			Upper = 2,
			Both = Lower | Upper,
		}
	}
}
