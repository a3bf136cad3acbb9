/*
 * Checks the event helpers: PriorityDispatch ordering by DispatchPriority and stopping at the
 * first true, Dispatch on null delegates, and CombineWith. It also checks EventThrottler timing,
 * Once handlers that unsubscribe themselves, and MultiLock staying locked while any owner holds
 * it.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Generic;
using DRARITEC.Generic.EventThrottling;
using DRARITEC.Generic.Extensions;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class EventsTests
    {
        [Fact]
        public void PriorityDispatchOrdersHandlersAndStopsAtTheFirstTrue()
        {
            var calls = new List<string>();
            Action<int> evt = x => calls.Add("plain" + x);
            evt += [DispatchPriority(5)] (x) => calls.Add("late" + x);
            evt += [DispatchPriority(-1)] (x) => calls.Add("early" + x);
            evt.PriorityDispatch(1);
            // Lower priority runs first, and the unmarked handler falls between -1 and 5.
            Assert.Equal(new[] { "early1", "plain1", "late1" }, calls);

            calls.Clear();
            Func<bool> chain = () => { calls.Add("a"); return true; };
            chain += [DispatchPriority(-1)] () => { calls.Add("b"); return false; };
            chain += () => { calls.Add("c"); return true; };
            Assert.True(chain.PriorityDispatch());
            // b returns false so a still runs; a returns true, so c is never called.
            Assert.Equal(new[] { "b", "a" }, calls);

            // A null delegate dispatches to nothing and gives false.
            Assert.False(((Func<bool>)null).PriorityDispatch());
        }

        [Fact]
        public void DispatchSkipsNullAndCombineWithRunsInOrder()
        {
            var calls = new List<string>();
            Action<string, int> none = null;
            none.Dispatch("x", 1);
            Action first = () => calls.Add("first");
            first.CombineWith(() => calls.Add("second")).Dispatch();
            Assert.Equal(new[] { "first", "second" }, calls);
        }

        [Fact]
        public void ThrottlerLetsAnEventThroughOncePerDelay()
        {
            var got = new List<int>();
            var throttler = new EventThrottler<int>(1f);
            throttler.Dispatched += got.Add;
            // Event 1 at time 0 and event 2 at 0.6 seconds are dropped. After 1.1 seconds in all,
            // event 3 goes through, and event 4, right after it, is held back.
            throttler.HandleEvent(1);
            throttler.Update(0.6f);
            throttler.HandleEvent(2);
            throttler.Update(0.5f);
            throttler.HandleEvent(3);
            throttler.HandleEvent(4);
            Assert.Equal(new[] { 3 }, got);

            var plain = new EventThrottler(1f);
            plain.Update(1f);
            // After the 1 second update, the first HandleEvent passes at once and the handler adds
            // got.Count, which is 1. Its nested HandleEvent falls within the delay and is dropped,
            // so the list ends as 3, 1.
            plain.Dispatched += () => { got.Add(got.Count); if (got.Count < 4) plain.HandleEvent(); };
            plain.HandleEvent();
            Assert.Equal(new[] { 3, 1 }, got);
        }

        [Fact]
        public void OnceHandlerRemovesItselfBeforeRunning()
        {
            var count = 0;
            Action<int> evt = null;
            // The handler removes itself through the given callback, so the second dispatch finds
            // a null event and does nothing.
            evt += Once.Action<int>(h => evt -= h, x => count += x);
            evt.Dispatch(5);
            evt.Dispatch(5);
            Assert.Equal(5, count);
            Assert.Null(evt);
        }

        [Fact]
        public void MultiLockIsHeldWhileAnyOwnerHoldsIt()
        {
            var changes = new List<bool>();
            var owners = new[] { new object(), new object() };
            var multiLock = new MultiLock();
            multiLock.Changed += changes.Add;

            Assert.True(multiLock.Lock(owners[0]));
            // The += operator adds a second owner, and releasing the first returns false because
            // the second still holds the lock.
            multiLock += owners[1];
            Assert.False(multiLock.Unlock(owners[0]));
            Assert.True(multiLock);
            Assert.True(multiLock.IsLockedBy(owners[1]));
            // Toggle with owners[1] releases the last holder and returns true. Changed fires only
            // on the two flips, the first lock and this final unlock.
            Assert.True(multiLock.Toggle(true, owners[1]));
            Assert.False(multiLock.IsLocked);
            Assert.Equal(new[] { true, false }, changes);
        }
    }
}
