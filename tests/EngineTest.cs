using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts each test on an empty scene with a fresh clock, log and PlayerPrefs.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineDriver.EchoLog = false;
            EngineDriver.Reset();
        }

        /// <summary>Runs frames in step with the clock, so the requests to the local server get their time.</summary>
        protected static void RunUntil(Func<bool> done)
        {
            for (var i = 0; i < 2000 && !done(); i++)
            {
                EngineDriver.Step(0.005f);
                Thread.Sleep(1);
            }
            Assert.True(done());
        }

        public virtual void Dispose()
        {
            EngineDriver.Reset();
        }
    }
}
