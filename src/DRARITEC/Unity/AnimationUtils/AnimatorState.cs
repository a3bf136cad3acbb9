/*
 * Tracks one Animator state by its full-path hash and fires registered callbacks as the state's
 * normalized time moves forward. The caller assigns AnimatorStateInfo each frame and then calls
 * Update, which fires every timed handler whose time lies between the previous and the current
 * normalized time. Every-tick handlers run on each pass. Enter and Leave run their own handler
 * lists, and Leave also resets the stored time. Equality and hashing look only at FullPathHash, so
 * an instance built from a path and one built from live state info can compare equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils
{
    public class AnimatorState
    {
        /// <summary>
        /// Pairs a callback with the normalized time at which it fires; a negative time marks a
        /// handler that runs on every pass instead.
        /// </summary>
        private class Entry
        {
            public Action Handler { get; private set; }
            public float NormalizedTime { get; private set; }

            public Entry(Action handler)
            {
                NormalizedTime = -1.0f;
                Handler = handler;
            }

            public Entry(Action handler, float time)
            {
                NormalizedTime = time;
                Handler = handler;
            }
        }

        public string FullPath { get; private set; }
        public int FullPathHash { get; private set; }
        public int TagHash { get; set; }
        /// <summary>
        /// Normalized time seen at the previous Update, which is where the next window starts;
        /// Leave resets it to 0.
        /// </summary>
        public float LastUpdateTime { get; private set; }
        public AnimatorStateInfo AnimatorStateInfo { get; set; }
        public AnimationCurve SpeedCurve { get; private set; }

        /// <summary>
        /// Evaluates the curve at the current normalized time, so speed can vary over the clip;
        /// without a curve the speed is 1.
        /// </summary>
        public float Speed
        {
            get { return SpeedCurve == null ? 1 : SpeedCurve.Evaluate(AnimatorStateInfo.normalizedTime); }
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private readonly List<Action> _enterHandlers = new List<Action>();
        private readonly List<Action> _leaveHandlers = new List<Action>();

        public AnimatorState(string fullPath, AnimationCurve curve = null)
        {
            FullPath = fullPath;
            SpeedCurve = curve;
            FullPathHash = Animator.StringToHash(fullPath);
            // Starts at -1 because no state info is known yet; the public setter lets callers fill
            // it in later.
            TagHash = -1;
        }

        public AnimatorState(AnimatorStateInfo stateInfo)
        {
            // There is no curve here, so Speed is always 1, the normal speed.
            FullPath = "[UNKNOWN]";
            SpeedCurve = null;
            TagHash = stateInfo.tagHash;
            FullPathHash = stateInfo.fullPathHash;
        }

        public void AddHandlerEveryTick(Action handler)
        {
            _entries.Add(new Entry(handler));
        }

        public void AddEnterHandler(Action handler)
        {
            _enterHandlers.Add(handler);
        }

        public void AddLeaveHandler(Action handler)
        {
            _leaveHandlers.Add(handler);
        }

        public void AddHandler(float time, Action handler)
        {
            _entries.Add(new Entry(handler, time));
        }

        public bool HasHandler(Action handler)
        {
            // Searches only timed and every-tick entries, not enter or leave handlers.
            return _entries.Exists(e => e.Handler == handler);
        }

        public void RemoveHandler(Action handler)
        {
            // Removes every matching entry, timed or every-tick, so a handler that was added
            // several times is removed entirely.
            _entries.RemoveAll(e => e.Handler == handler);
        }

        public void RemoveEnterHandler(Action handler)
        {
            _enterHandlers.RemoveAll(h => h == handler);
        }

        public void RemoveLeaveHandler(Action handler)
        {
            _leaveHandlers.RemoveAll(h => h == handler);
        }

        public void Enter()
        {
            foreach (var enterHandler in _enterHandlers)
            {
                enterHandler();
            }
        }

        /// <summary>
        /// AnimatorStateInfo must already hold this frame's info. Looping states take the
        /// wrap-aware path.
        /// </summary>
        public void Update()
        {
            if (AnimatorStateInfo.loop)
            {
                FireStateEvents(LastUpdateTime, AnimatorStateInfo.normalizedTime);
            }
            else
            {
                FireStateEventsNoLoop(LastUpdateTime, AnimatorStateInfo.normalizedTime);
            }
            // Stored after firing, so the next window begins exactly where this one ended.
            LastUpdateTime = AnimatorStateInfo.normalizedTime;
        }

        public void Leave()
        {
            foreach (var leaveHandler in _leaveHandlers)
            {
                leaveHandler();
            }

            LastUpdateTime = 0;
        }

        /// <summary>
        /// Example: last time 1.9 and current time 2.1 reach the third branch, which shifts them to
        /// 0.9 and 1.1. The recursive call then fires the window [0.9, 1) and then [0, 0.1).
        /// </summary>
        private void FireStateEvents(float startTime, float endTime)
        {
            if (endTime <= 1)
            {
                FireStateEventsNoLoop(startTime, endTime);
            }
            else if (startTime <= 1)
            {
                FireStateEventsNoLoop(startTime, 1);
                FireStateEventsNoLoop(0, endTime - (int)endTime);
            }
            else
            {
                endTime -= (int)startTime;
                startTime -= (int)startTime;
                FireStateEvents(startTime, endTime);
            }
        }

        private void FireStateEventsNoLoop(float startTime, float endTime)
        {
            // The count is read once, so entries that a handler appends during the pass are first
            // seen on the next call.
            for (int i = 0, imax = _entries.Count; i < imax; i++)
            {
                var entry = _entries[i];
                if (entry.NormalizedTime < 0)
                {
                    entry.Handler();
                }
                else if (startTime <= entry.NormalizedTime && entry.NormalizedTime < endTime)
                {
                    entry.Handler();
                }
            }
        }

        protected bool Equals(AnimatorState other)
        {
            return FullPathHash == other.FullPathHash;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((AnimatorState)obj);
        }

        public override int GetHashCode()
        {
            return FullPathHash;
        }

        public static bool operator ==(AnimatorState left, AnimatorState right)
        {
            // The two-argument Equals here is object.Equals. It treats two nulls as equal and a
            // single null as unequal before it calls the override, so this operator does not call
            // itself.
            return Equals(left, right);
        }

        public static bool operator !=(AnimatorState left, AnimatorState right)
        {
            return !Equals(left, right);
        }
    }
}
