/*
 * Immutable instruction pairing a routine with a start or stop flag; Start wraps a plain
 * IEnumerator in a Routine first, while Stop records the given routine with IsStart false.
 */
using System.Collections;

namespace DRARITEC.Generic.Routines
{
	public class Parallel
	{
		private IRoutine _routine;
		private bool _start;

		public bool IsStart
		{
			get { return _start; }
		}

		public IRoutine Routine
		{
			get { return _routine; }
		}

		public static Parallel Start(IEnumerator routine)
		{
			return Start(new Routine(routine));
		}

		public static Parallel Start(IRoutine routine)
		{
			return new Parallel
			{
				_routine = routine,
				_start = true
			};
		}
		
		public static Parallel Stop(IRoutine routine)
		{
			return new Parallel
			{
				_routine = routine,
				_start = false
			};
		}
	}
}
