/*
 * Tests the pooling types through a Counter component that counts its pool callbacks. PoolManager
 * parents pushed instances under a heap and reuses them, and it fills stacks with idle instances
 * on preload. PoolManagerSingleton wraps one shared pool. FakePoolManager creates a new instance
 * on every pop and destroys on push. The tests also cover the helpers that pop and push through a
 * component.
 */
using System.Linq;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class ObjectPoolTests : EngineTest
    {
        /// <summary>
        /// Each callback adds one to its own counter, so the tests can read how often the pool
        /// initialized, activated and deactivated the instance.
        /// </summary>
        private class Counter : PoolBehaviour
        {
            public int Initialized, Activated, Deactivated;

            protected override void OnInitialize() { Initialized++; }
            protected override void OnActivate() { Activated++; }
            protected override void OnDeactivate() { Deactivated++; }
        }

        private static GameObject Original(string name)
        {
            var original = new GameObject(name);
            original.AddComponent<Counter>();
            return original;
        }

        [Fact]
        public void PushedInstancesWaitOnTheHeapAndAreReused()
        {
            var original = Original("Bullet");
            var pool = new PoolManager();
            var parent = new GameObject("Gun").transform;
            var popped = pool.Pop(original, new Vector3(1, 2, 3), parent);
            var instance = popped.Instance;
            Assert.Equal((parent, new Vector3(1, 2, 3)), (instance.transform.parent, instance.transform.localPosition));
            Assert.True(pool.IsObjectRegistered(instance));
            // Only popped instances are registered; the original passed in is not.
            Assert.False(pool.IsObjectRegistered(original));

            pool.Push(instance);
            // Pushing the same instance twice must not deactivate it twice, as the counts below
            // show.
            pool.Push(instance);
            Assert.Equal("PoolHeap", instance.transform.parent.name);
            Assert.False(instance.activeInHierarchy);
            // Popping the same original returns the identical popped record, not a new instance.
            Assert.Same(popped, pool.Pop(original));
            var counter = instance.GetComponent<Counter>();
            // One initialize, two activations for the two pops and one deactivation for the two
            // pushes.
            Assert.Equal((1, 2, 1), (counter.Initialized, counter.Activated, counter.Deactivated));

            // Clear(true) unregisters every instance the pool created.
            pool.Clear(true);
            Assert.False(pool.IsObjectRegistered(instance));
        }

        [Fact]
        public void PreloadTopsStacksUpWithIdleInstances()
        {
            var original = Original("Coin");
            var pool = new PoolManager();
            pool.PreloadStacks(new[] { new PoolPreloadData(original) { Capacity = 4, ObjectCount = 2 } });
            // Preload tops the stack up to three idle instances rather than adding three: the
            // first call left two, and this one adds one more.
            var routine = pool.PreloadStacksAsync(new[] { new PoolPreloadData(original) { ObjectCount = 3 } });
            while (routine.MoveNext())
            {
            }

            var counters = Enumerable.Range(0, 4).Select(i => pool.Pop(original).Instance.GetComponent<Counter>()).ToList();
            // The three preloaded instances were each deactivated once when put away idle; the
            // fourth pop has to create a new one, which was never deactivated.
            Assert.Equal(new[] { 1, 1, 1, 0 }, counters.Select(c => c.Deactivated));
        }

        [Fact]
        public void SingletonFacadeRunsOneSharedPool()
        {
            // The static instance is reset by reflection, so this test starts with a fresh shared
            // pool and not one left by another test.
            typeof(PoolManagerSingleton).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            var instance = PoolManagerSingleton.Pop(Original("Spark"), Vector3.one).Instance;
            Assert.True(PoolManagerSingleton.IsObjectRegistered(instance));
            PoolManagerSingleton.Push(instance);
            Assert.False(instance.activeInHierarchy);
            PoolManagerSingleton.Clear();
            Assert.False(PoolManagerSingleton.IsObjectRegistered(instance));
        }

        [Fact]
        public void FakePoolCreatesAndDestroysEveryTime()
        {
            var original = Original("Smoke");
            var pool = new FakePoolManager();
            var first = pool.Pop(original).Instance;
            Assert.NotSame(first, pool.Pop(original).Instance);
            // The fake pool reports even the original as registered.
            Assert.True(pool.IsObjectRegistered(original));
            pool.Push(first, true);
            // Push with true destroys the instance, so Unity's equality reports it as null.
            Assert.True(first == null);
        }

        [Fact]
        public void ComponentHelpersPopAndPushThroughTheComponent()
        {
            var original = Original("Arrow").GetComponent<Counter>();
            var pool = new PoolManager();
            var counter = pool.Pop(original, Vector3.zero);
            Assert.NotSame(original, counter);
            // A null component pops as null instead of throwing, and pushing null below is
            // ignored.
            Assert.Null(pool.Pop<Counter>(null, Vector3.zero));
            pool.Push(counter, true);
            pool.Push((Component)null, true);
            Assert.False(counter.gameObject.activeInHierarchy);
        }
    }
}
