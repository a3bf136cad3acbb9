/*
 * Rate-limits events: callers feed elapsed time through Update and report each occurrence through
 * HandleEvent, which passes it to Dispatched subscribers only once the accumulated time reaches
 * ThrottleDelay, then restarts the count. The three subclasses share the timing in
 * EventThrottlerBase and differ only in how many payload values they forward. Occurrences that
 * arrive during the wait are dropped, not queued.
 */
using System;
using DRARITEC.Generic.Extensions;

namespace DRARITEC.Generic.EventThrottling
{
    public abstract class EventThrottlerBase
    {
        public float ThrottleDelay { get; private set; }
        /// <summary>
        /// Starts at 0, so nothing is dispatched until Update has added at least ThrottleDelay; a
        /// delay of 0 or less lets every call through.
        /// </summary>
        protected float ElapsedTime;

        protected EventThrottlerBase(float throttleDelay)
        {
            ThrottleDelay = throttleDelay;
        }

        protected bool CanDispatch => ElapsedTime >= ThrottleDelay;

        public void Update(float time)
        {
            // Time beyond the delay is not carried over: with delay 0.5, three Update(0.2) calls
            // reach 0.6, one dispatch follows, and the count restarts from 0.
            ElapsedTime += time;
        }
    }

    public class EventThrottler : EventThrottlerBase
    {
        public event Action Dispatched;

        public EventThrottler(float throttleDelay) : base(throttleDelay)
        {
        }

        public void HandleEvent()
        {
            if (!CanDispatch)
                return;
            // The timer resets even with no subscribers, so an event counts as dispatched anyway.
            // Reset comes before the dispatch, so a handler that raises the event again is dropped.
            ElapsedTime = 0;
            Dispatched.Dispatch();
        }
    }

    public class EventThrottler<T> : EventThrottlerBase
    {
        public event Action<T> Dispatched;

        public EventThrottler(float throttleDelay) : base(throttleDelay)
        {
        }

        public void HandleEvent(T payload)
        {
            if (!CanDispatch)
                return;
            ElapsedTime = 0;
            Dispatched.Dispatch(payload);
        }
    }

    public class EventThrottler<T1,T2> : EventThrottlerBase
    {
        public event Action<T1, T2> Dispatched;

        public EventThrottler(float throttleDelay) : base(throttleDelay)
        {
        }

        public void HandleEvent(T1 payload1, T2 payload2)
        {
            if (!CanDispatch)
                return;
            ElapsedTime = 0;
            Dispatched.Dispatch(payload1, payload2);
        }
    }
}
