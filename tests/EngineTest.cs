using System;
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

        public virtual void Dispose()
        {
            EngineDriver.Reset();
        }
    }
}
