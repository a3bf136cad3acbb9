/*
 * Runs routines one after another as a single routine: each MoveNext steps only the routine at the
 * head, and anything added with Enqueue waits its turn. Break empties the queue, so the next
 * MoveNext reports it finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Monads;

namespace DRARITEC.Generic.Routines
{
	public class RoutinesQueue : IRoutine
	{
		private readonly Queue<IRoutine> _queue = new Queue<IRoutine>();
		
		private bool _finished;
		private bool _started;

		public bool IsStarted { get { return _started; } }
		public bool IsFinished { get { return _finished; } }

		public RoutinesQueue()
		{
		}

		public RoutinesQueue(params IEnumerator[] routines)
			: this((IEnumerable<IEnumerator>)routines)
		{
		}

		public RoutinesQueue(params IRoutine[] routines)
			: this((IEnumerable<IRoutine>)routines)
		{
		}

		public RoutinesQueue(IEnumerable<IEnumerator> routines)
		{
			Enqueue(routines);
		}

		public RoutinesQueue(IEnumerable<IRoutine> routines)
		{
			Enqueue(routines);
		}

		public RoutinesQueue Enqueue(IRoutine routine)
		{
			_queue.Enqueue(routine);
			return this;
		}

		public RoutinesQueue Enqueue(IEnumerator routine)
		{
			Enqueue(new Routine(routine));
			return this;
		}

		public void Enqueue(IEnumerable<IRoutine> routines)
		{
			routines.ForEach(x =>	_queue.Enqueue(x));
		}

		public void Enqueue(IEnumerable<IEnumerator> routines)
		{
			Enqueue(routines.Select(x => new Routine(x)).Cast<IRoutine>());
		}

		public void Clear()
		{
			_queue.Clear();
		}

		public void Break()
		{
			Clear();
		}

		public bool MoveNext()
		{
			_started = true;

			while (_queue.Count > 0)
			{
				_finished = false;

				// A head routine that reports no more steps is dequeued and the next one stepped
				// within the same call, so finishing one routine costs no extra step; with
				// routines A (done) and B, one call removes A and advances B.
				if (_queue.Peek().MoveNext())
					break;
				
				_queue.Dequeue();
			}

			// An empty queue, at start or after Break, gives false and IsFinished true.
			_finished = (_queue.Count == 0);
			return !_finished;
		}

		public void Reset()
		{
			throw new System.NotSupportedException();
		}

		public object ExitValue
		{
			get { return null; }
		}

		public object Current
		{
			get { return null; }
		}
	}
}
