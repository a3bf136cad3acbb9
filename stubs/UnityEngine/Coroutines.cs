// Stand-in for Unity's coroutine types: Coroutine, the yield instructions and AsyncOperation. EngineDriver
// resumes a coroutine once what it yielded is ready.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal bool Done;
        private int _steppedFrame;
        private float _resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }

        internal void Wait(object yielded)
        {
            Waiting = yielded;
            _steppedFrame = Time.frameCount;
            if (yielded is WaitForSeconds seconds)
                _resumeAt = Time.time + seconds.Seconds;
        }

        internal bool IsReady()
        {
            if (!Object.IsAlive(Owner) || !Owner.gameObject.activeInHierarchy)
            {
                Done = true;
                return false;
            }
            if (Waiting is WaitForSeconds)
                return Time.time >= _resumeAt;
            if (Waiting is Coroutine other)
                return other.Done;
            if (Waiting is AsyncOperation operation)
                return operation.isDone;
            return _steppedFrame < Time.frameCount;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// There is no fixed physics step in this stub, so IsReady treats this like yield null and
    /// resumes it in the next frame's coroutine pass; Unity resumes it after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting { get { return _predicate(); } }
    }

    /// <summary>
    /// An operation that the driver completes in a later frame: its work runs once allowSceneActivation
    /// is true, then isDone is set and completed raised.
    /// </summary>
    public partial class AsyncOperation : YieldInstruction
    {
        private readonly Action _work;
        private readonly int _frame = Time.frameCount;

        internal AsyncOperation(Action work)
        {
            _work = work;
            EngineDriver.AddOperation(this);
        }

        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        /// <summary>
        /// This is a plain event here: a handler added after completion is never called, while
        /// Unity calls a handler registered after completion right away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void TryComplete()
        {
            if (isDone || Time.frameCount <= _frame)
                return;
            if (!allowSceneActivation)
            {
                progress = 0.9f;
                return;
            }
            _work?.Invoke();
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        private Object _asset;

        internal ResourceRequest(Func<Object> load) : this(new Object[1], load)
        {
        }

        private ResourceRequest(Object[] slot, Func<Object> load) : base(() => slot[0] = load())
        {
            completed += op => _asset = slot[0];
        }

        /// <summary>
        /// This is null until the request completes, while Unity's asset, read before isDone,
        /// forces the load to finish first.
        /// </summary>
        public Object asset { get { return _asset; } }
    }
}
