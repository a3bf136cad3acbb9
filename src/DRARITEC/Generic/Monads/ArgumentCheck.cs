/*
 * Guard helpers that hand back the checked value so they can sit inside an expression chain; on
 * failure they either throw or write an error to the Unity console.
 */
using System;
using UnityEngine;

namespace DRARITEC.Generic.Monads
{
	/// <summary> Static extension class for fast argument checking </summary>
	public static class ArgumentCheck
	{
		public static TSource CheckNull<TSource>(this TSource source, Exception exceptionToThrow) where TSource: class
		{
			if (source == null)
				throw exceptionToThrow;
			return source;
		}

		/// <summary>
		/// Only logs, so a null source is still returned and the caller carries on with null; the
		/// object, when given, is passed to the log for highlighting.
		/// </summary>
		public static TSource CheckNull<TSource>(this TSource source, string logString, UnityEngine.Object objectToHighlight = null) where TSource : class
		{
			if (source == null)
			{
				if (objectToHighlight != null)
					Debug.LogError(logString, objectToHighlight);
				else
					Debug.LogError(logString);
			}

			return source;
		}

		/// <summary>
		/// The exception is created by the delegate only when source is null.
		/// </summary>
		public static TSource CheckNull<TSource>(this TSource source, Func<Exception> exceptionSource) where TSource : class
		{
			if (source == null)
				throw exceptionSource();
			return source;
		}

		public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition, Func<TSource, Exception> exceptionSource) where TSource : class
		{
			if (!checkCondition(source))
				throw exceptionSource(source);
			return source;
		}

		public static TSource Check<TSource>(this TSource source, Func<TSource, bool> checkCondition, Func<TSource, string> messageFunc)
		{
			if (!checkCondition(source))
				Debug.LogError(messageFunc(source));
			return source;
		}
	}
}
