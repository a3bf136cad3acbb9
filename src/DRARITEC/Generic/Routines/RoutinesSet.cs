/*
 * Runs routines side by side as a single routine: each MoveNext steps every routine in the list
 * once, then drops those that report IsFinished, and the set counts as finished once the list is
 * empty. Add returns the routine it stored so the caller can later pass it to Remove.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Generic.Routines
{
	public class RoutinesSet : IRoutine, IEnumerable<IRoutine>
	{
		private readonly List<IRoutine> _routines = new List<IRoutine>();

		private bool _isStarted;
		private bool _isFinished;

		public bool IsStarted { get { return _isStarted; } }
		public bool IsFinished { get { return _isFinished; } }
		public bool IsEmpty { get { return _routines.Count == 0; } }

		public RoutinesSet()
		{
		}

		public RoutinesSet(params IEnumerator[] routines)
			: this((IEnumerable<IEnumerator>)routines)
		{
		}

		public RoutinesSet(params IRoutine[] routines)
			: this((IEnumerable<IRoutine>)routines)
		{
		}

		public RoutinesSet(IEnumerable<IEnumerator> routines)
		{
			Add(routines);
		}

		public RoutinesSet(IEnumerable<IRoutine> routines)
		{
			Add(routines);
		}

		public IRoutine Add(IRoutine routine)
		{
			_routines.Add(routine);
			return routine;
		}

		public IRoutine Add(IEnumerator routine)
		{
			var r = new Routine(routine);
			Add((IRoutine)r);
			return r;
		}

		public void Add(IEnumerable<IRoutine> routines)
		{
			_routines.AddRange(routines);
		}

		public void Add(IEnumerable<IEnumerator> routines)
		{
			Add(routines.Select(x => new Routine(x)).Cast<IRoutine>());
		}

		public void Break()
		{
			throw new System.NotSupportedException();
		}

		public void Remove(IRoutine routine)
		{
			_routines.Remove(routine);
		}

		public bool MoveNext()
		{
			_isStarted = true;
			// Stepping a snapshot lets routines add or remove set members while being stepped; a
			// routine added now waits for the next call, and one removed now is still stepped this
			// time.
			foreach (var routine in _routines.ToList())
				routine.MoveNext();

			// Removal follows IsFinished, not the MoveNext result.
			_routines.RemoveAll(x => x.IsFinished);

			_isFinished = (_routines.Count == 0);
			return !_isFinished;
		}

		public void Reset()
		{
			throw new System.NotSupportedException();
		}

		public object ExitValue { get { return null; } }
		public object Current { get { return null; } }

		public IEnumerator<IRoutine> GetEnumerator()
		{
			return _routines.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _routines.GetEnumerator();
		}
	}
}
