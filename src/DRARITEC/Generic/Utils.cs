/*
 * Small general helpers: swapping two variables and running a delegate while catching any
 * exception.
 */
using System;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic
{
	public static class Utils
	{
		public static void Swap<T>(ref T a, ref T b)
		{
			var handlePosA = a;
			a = b;
			b = handlePosA;
		}

		public static bool Try(Action action, Action<Exception> onFail = null)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				onFail.Dispatch(e);
				return false;
			}

			return true;
		}
		
		public static T TryFunc<T>(Func<T> action, Action<Exception> onFail = null)
		{
			try
			{
				return action();
			}
			catch (Exception e)
			{
				onFail.Dispatch(e);
			}

			// A failure returns default(T), which the caller cannot tell apart from a real default
			// result.
			return default(T);
		}
	}
}
