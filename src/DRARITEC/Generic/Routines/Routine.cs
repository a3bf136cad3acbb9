using System.Collections;
using System.Collections.Generic;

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

	/// <summary>
	/// Steps an enumerator one yield per MoveNext. A yielded IEnumerator or IRoutine runs nested until it ends,
	/// a Break ends the routine with its value, a Parallel starts or stops a routine stepped alongside, and a
	/// Predicate holds the routine until it returns true.
	/// </summary>
	public class Routine : IRoutine
	{
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private readonly RoutinesSet _parallel = new RoutinesSet();
		private Predicate _waitFor;
		private bool _started;
		private bool _finished;
		private object _exitValue;
		private object _current;

		public Routine(IEnumerator routine)
		{
			_stack.Push(routine);
		}

		public bool IsStarted { get { return _started; } }
		public bool IsFinished { get { return _finished; } }
		public object ExitValue { get { return _exitValue; } }
		public object Current { get { return _current; } }

		public void Break()
		{
			_stack.Clear();
			_finished = true;
		}

		public bool MoveNext()
		{
			if (_finished)
				return false;
			_started = true;

			if (!_parallel.IsEmpty)
				_parallel.MoveNext();

			if (_waitFor != null)
			{
				if (!_waitFor())
					return true;
				_waitFor = null;
			}

			while (_stack.Count > 0)
			{
				var top = _stack.Peek();
				if (!top.MoveNext())
				{
					_stack.Pop();
					continue;
				}

				var yielded = top.Current;
				var breakValue = yielded as Break;
				if (breakValue != null)
				{
					_exitValue = breakValue.Value;
					Break();
					return false;
				}

				var parallel = yielded as Parallel;
				if (parallel != null)
				{
					if (parallel.IsStart)
						_parallel.Add(parallel.Routine);
					else
						_parallel.Remove(parallel.Routine);
					continue;
				}

				var nested = yielded as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}

				var predicate = yielded as Predicate;
				if (predicate != null && !predicate())
				{
					_waitFor = predicate;
					return true;
				}
				if (predicate != null)
					continue;

				_current = yielded;
				return true;
			}

			_finished = true;
			return false;
		}

		public void Reset()
		{
			throw new System.NotSupportedException();
		}
	}
}
