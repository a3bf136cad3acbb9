/*
 * Extension methods that measure, flip and rescale AnimationCurve keys, and find the times at
 * which a curve reaches a given value. InverseEvaluate scans the key span in a hundred fixed steps
 * through InverseEvaluateIntervals, then narrows each step that brackets the value by bisection
 * and yields one time for each such step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DRARITEC.Generic;

namespace DRARITEC.Unity.Extensions
{
	public static class AnimationCurveExtensions
	{
		/// <summary>
		/// Returns the span from the first key's time to the last key's; a null curve or one with
		/// no keys gives 0.
		/// </summary>
		public static float Duration(this AnimationCurve curve)
		{
			if(curve == null || curve.length <= 0)
			{
				return 0f;
			}
			return curve.keys[curve.length - 1].time - curve.keys[0].time;
		}

		public static AnimationCurve Inverse(this AnimationCurve curve)
		{
			Keyframe[] keys = curve.keys;

			Keyframe[] invertedKeys = new Keyframe[keys.Length];

			for (int i = 0; i < keys.Length; i++)
			{
				// Time and value are swapped, so a key at time 2 with value 5 becomes a key at
				// time 5 with value 2; source tangents are dropped and rebuilt by SmoothTangents
				// below.
				invertedKeys[i] = new Keyframe(keys[i].value, keys[i].time);
			}

			AnimationCurve invertedCurve = new AnimationCurve();
			invertedCurve.keys = invertedKeys;

			for (int i = 0; i < keys.Length; i++)
			{
				invertedCurve.SmoothTangents(i, 1f);
			}
			return invertedCurve;
		}

		public static AnimationCurve Rerange(this AnimationCurve curve, float v0Min, float v0Max, float v1Min, float v1Max)
		{
			Keyframe[] keys = curve.keys;

			Keyframe[] reRangedInKeys = new Keyframe[keys.Length];

			// Tangents are slopes of value over time, and only the value axis is rescaled, so they
			// scale by the same factor: remapping 0..1 to 0..10 gives a ratio of 10 and turns a
			// tangent of 0.5 into 5.
			float yRatio = (v1Max - v1Min) / (v0Max - v0Min);
			for (int i = 0; i < keys.Length; i++)
			{
				reRangedInKeys[i] = new Keyframe()
				{
					time = keys[i].time,
					value = keys[i].value.Rerange(v0Min, v0Max, v1Min, v1Max),
					inTangent = keys[i].inTangent * yRatio,
					outTangent = keys[i].outTangent * yRatio,
					tangentMode = keys[i].tangentMode
				};
			}

			AnimationCurve reRangedCurve = new AnimationCurve()
			{
				keys = reRangedInKeys
			};
			return reRangedCurve;
		}

		public static IEnumerable<float> InverseEvaluate(this AnimationCurve curve, float value, float e = 0.01f)
		{
			// Needs at least one key, since keys[0] is read directly; only times between the first
			// and last key are searched.
			FloatRange range = new FloatRange(curve.keys[0].time, curve.keys[curve.length - 1].time);

			// 1) Find segments where possible crossings could be by brute force with step, start: 1/100 of full;
			// 2) Apply bisect method to each of segments and yield results. 
			foreach (FloatRange values in InverseEvaluateIntervals(curve, value, range, range.Distance / 100.0f))
			{
				float xl = values.Lower;
				float xu = values.Upper;
				float yl = curve.Evaluate(xl);
				float yu = curve.Evaluate(xu);

				// Bisection repeats until the value is within e, or until the interval can no longer
				// be halved, as at a step; a segment that only touches the value at an end still
				// converges.
				float y;
				float x0;
				do
				{
					x0 = (xl + xu) * 0.5f;
					y = curve.Evaluate(x0);
					// yMul flips the comparison on a falling segment so the half still holding the
					// value is kept; with yl 0, yu 1 and value 0.3, a midpoint y of 0.5 moves xu
					// to the midpoint.
					float yMul = yl < yu ? 1 : -1;
					if (y * yMul < value * yMul)
					{
						xl = x0;
						yl = y;
					}
					else
					{
						xu = x0;
						yu = y;
					}
				} while (Mathf.Abs(y - value) > e && (xl + xu) * 0.5f != x0);
				yield return x0;
			}
		}

		private static IEnumerable<FloatRange> InverseEvaluateIntervals(AnimationCurve curve, float value, FloatRange range, float step)
		{
			float xl = range.Lower;
			float yl = curve.Evaluate(xl);
			do
			{
				float xu = Mathf.Clamp(xl + step, range.Lower, range.Upper);
				float yu = curve.Evaluate(xu);
				// Both ends count, so a crossing exactly on a step boundary brackets two adjacent
				// steps and yields two nearly equal times; a step whose ends lie on the same side
				// is skipped.
				if ((yl <= value && yu >= value) || (yu <= value && yl >= value))
					yield return new FloatRange(xl, xu);
				xl = xu;
				yl = yu;
			} while (xl < range.Upper);
		}
	}
}
