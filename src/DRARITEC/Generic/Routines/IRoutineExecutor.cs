/*
 * Starts routines from enumerators or existing routines, and stops them.
 */
using System.Collections;

namespace DRARITEC.Generic.Routines
{
	public interface IRoutineExecutor
	{
		IRoutine StartRoutine(IEnumerator routine);
		IRoutine StartRoutine(IRoutine cr);
		void StopRoutine(IRoutine cr);
	}
}
