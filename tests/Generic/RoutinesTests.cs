/*
 * Tests the coroutine helpers by stepping them by hand and recording what each step logs in _log.
 * RoutinesQueue runs its routines one after another, and RoutinesSet advances them all on each
 * step. A Routine flattens nested enumerators and Routine objects. Break.With stops the whole
 * chain and sets the exit value. A predicate suspends until it is true, and Parallel.Start and
 * Parallel.Stop run a helper routine alongside the main one.
 */
using System.Collections;
using System.Collections.Generic;
using DRARITEC.Generic.Routines;
using Xunit;

namespace Game.Tests.Generic
{
    public class RoutinesTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the log starts empty in every test.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        private IEnumerator Steps(string name, int count)
        {
            for (var i = 0; i < count; i++)
            {
                _log.Add(name + i);
                yield return null;
            }
        }

        private IEnumerator Forever(string name)
        {
            while (true)
            {
                _log.Add(name);
                yield return null;
            }
        }

        /// <summary>
        /// Trace: step 1 logs "plain0" and step 2 logs "own0". Step 3 logs "back", then
        /// Break.With(7) inside Nested ends Outer, so "never" is not logged and MoveNext returns
        /// false.
        /// </summary>
        private IEnumerator Outer()
        {
            yield return Steps("plain", 1);
            yield return new Routine(Steps("own", 1));
            _log.Add("back");
            yield return Nested();
            _log.Add("never");
        }

        private IEnumerator Nested()
        {
            yield return Break.With(7);
        }

        private IEnumerator WithHelper(bool[] gate)
        {
            var helper = new Routine(Forever("h"));
            yield return Parallel.Start(helper);
            yield return (Predicate)(() => gate[0]);
            yield return Parallel.Stop(helper);
            _log.Add("main");
            yield return null;
        }

        [Fact]
        public void QueueRunsInTurnAndSetRunsSideBySide()
        {
            IRoutine queue = new RoutinesQueue(Steps("a", 2), Steps("b", 1));
            // Execute sets the reference to null once the queue is done, which ends the loop.
            while (RoutineExecute.Execute(ref queue)) { }
            Assert.Null(queue);

            var set = new RoutinesSet(Steps("c", 2), Steps("d", 1));
            while (set.Execute()) { }
            Assert.True(set.IsFinished);
            // The queue logs a0, a1, b0 in turn, while the set interleaves its members: c0 and d0
            // on the first step, then c1.
            Assert.Equal(new[] { "a0", "a1", "b0", "c0", "d0", "c1" }, _log);
        }

        [Fact]
        public void RoutineNestsBreaksWaitsAndRunsParallel()
        {
            var outer = new Routine(Outer());
            var steps = 0;
            // MoveNext returns true for the two steps that yield null and false on the third,
            // where the break fires.
            while (outer.MoveNext())
                steps++;
            Assert.Equal(2, steps);
            Assert.Equal(new[] { "plain0", "own0", "back" }, _log);
            Assert.Equal(7, outer.GetExitValue<int>());

            _log.Clear();
            var gate = new[] { false };
            var routine = new Routine(WithHelper(gate));
            Assert.True(routine.MoveNext());
            Assert.True(routine.MoveNext());
            gate[0] = true;
            Assert.True(routine.MoveNext());
            Assert.False(routine.MoveNext());
            // The helper logs "h" twice while the predicate holds the main routine. Stopping it
            // before "main" keeps it from logging again.
            Assert.Equal(new[] { "h", "h", "main" }, _log);
            // Without a Break, the exit value is the default for int.
            Assert.Equal(0, routine.GetExitValue<int>());
        }
    }
}
