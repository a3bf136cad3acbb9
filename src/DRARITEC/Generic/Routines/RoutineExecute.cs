/*
 * Helpers for stepping routines and reading their results, treating a null routine as already
 * done.
 */
using System;

namespace DRARITEC.Generic.Routines
{
	public static class RoutineExecute
	{
		public static bool Execute(this IRoutine routine)
		{
			if (routine == null)
				return false;

			return routine.MoveNext();
		}
		
		public static bool Execute(ref IRoutine routine)
		{
			if (routine == null)
				return false;
			
			bool res;
			// Clearing the caller's variable once the routine ends makes later calls hit the null
			// check and return false.
			if ((res = routine.MoveNext()) == false)
				routine = null;
			
			return res;
		}

		public static T GetExitValue<T>(this Routine routine)
		{
			if (routine.IsFinished == false)
				throw new Exception("Routine is not finished");

			return (routine.ExitValue != null) ? (T)routine.ExitValue : default(T);
		}

		public static bool IsNullOrFinished(this IRoutine routine)
		{
			return routine == null || routine.IsFinished;
		}
	}
}
