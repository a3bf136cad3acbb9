using System.Collections;

namespace DRARITEC.Generic.Routines
{
	public delegate bool Predicate();

	/// <summary>
	/// A routine is itself an IEnumerator, so it can be stepped like any coroutine body.
	/// </summary>
	public interface IRoutine : IEnumerator
	{
		bool IsStarted { get; }
		bool IsFinished { get; }
		void Break();
		object ExitValue { get; }
	}
}
