/*
 * Exercises three effect components on bare GameObjects: a stretch effect spanning two mount
 * transforms, a container that plays a named effect from the object pool, and a UV animation that
 * picks a sprite-sheet cell from a node's position. EngineDriver.Step runs a frame so that
 * per-frame updates apply before the assertions. Reflection writes private fields directly,
 * resetting the pool singleton's static instance and setting the UV animation's node.
 */
using System.Linq;
using System.Reflection;
using DRARITEC.Animation;
using DRARITEC.Unity;
using DRARITEC.Unity.ObjectPool;
using DRARITEC.Zalravio.ArtTools;
using UnityEngine;
using Xunit;

namespace Game.Tests.Effects
{
    public class FXTests : EngineTest
    {
        /// <summary>
        /// Transform math in floats drifts slightly from exact values, so vectors count as equal
        /// within a distance of 1e-4, and the message prints both on failure.
        /// </summary>
        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
        }

        /// <summary>
        /// Builds the stretch effect used by two tests. PointEnd at local (1,0,0) is the beam's far
        /// end in its own space, and the added PrefabFX is what the container entry takes as its
        /// prefab.
        /// </summary>
        private static StretchFX Beam()
        {
            var beam = new GameObject("Beam").AddComponent<StretchFX>();
            beam.gameObject.AddComponent<PrefabFX>();
            beam.PointEnd = new Vector3(1, 0, 0);
            return beam;
        }

        [Fact]
        public void StretchesBetweenTwoMounts()
        {
            var beam = Beam();
            var from = new GameObject("From").transform;
            var to = new GameObject("To").transform;
            from.position = new Vector3(1, 2, 3);
            to.position = new Vector3(1, 6, 6);
            beam.SetMountPoint(0, from);
            beam.SetMountPoint(1, to);
            EngineDriver.Step(0.1f);

            // After one frame the beam starts on the first mount, and its local PointEnd, moved
            // into world space, lands on the second. Here the span is (0,4,3), of length 5, so the
            // beam must turn and stretch to match.
            AssertNear(from.position, beam.transform.position);
            AssertNear(to.position, beam.transform.TransformPoint(beam.PointEnd));
            Assert.Same(to, beam.GetMountPoint(1));
        }

        [Fact]
        public void PlaysNamedFXFromThePoolOnItsMounts()
        {
            // Nulling the private static instance drops any pool left by an earlier test, so this
            // test's pool starts empty.
            typeof(PoolManagerSingleton).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var prefab = Beam();
            var owner = new GameObject("Owner");
            var container = owner.AddComponent<FXContainer>();
            // Single asserts that a new container holds exactly one entry, which the tuple
            // assignment then fills.
            var entry = container.ContainerEntries.Single();
            (entry.EntryName, entry.PrefabFX, entry.DefaultMount) = ("Beam", prefab.GetComponent<PrefabFX>(), owner);
            var target = new GameObject("Target");

            container.Play("Beam", new[] { owner, target });
            // The played effect is an instance under the owner. The prefab's empty first mount
            // shows that the mounts went to the instance, not the prefab.
            var played = owner.GetComponentsInChildren<StretchFX>().Single();
            Assert.Equal(new[] { owner.transform, target.transform }, new[] { played.GetMountPoint(0), played.GetMountPoint(1) });
            Assert.Null(prefab.GetMountPoint(0));
            Assert.Equal(2, container.GetMountPointsCount("Beam"));

            // Played with no mounts, the effect falls back to the entry's DefaultMount, the owner.
            container.Play("Beam");
            Assert.Same(owner.transform, played.GetMountPoint(0));
            container.Stop("Beam");
            // Stop leaves the instance in place but inactive.
            Assert.False(played.gameObject.activeSelf);
        }

        [Fact]
        public void ShowsTheSheetCellOfTheNodePosition()
        {
            var sheet = new GameObject("Sheet");
            var node = new GameObject("Node").transform;
            sheet.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            var uv = sheet.AddComponent<UVAnimation>();
            typeof(UVAnimation).GetField("_animatedNode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(uv, node);
            node.localPosition = new Vector3(-0.06f, 0, 0);
            EngineDriver.Step(0.1f);

            // A node x of -0.06 is expected to select the cell at texture offset (0.5, 0.25) on
            // the renderer's material.
            Assert.Equal(new Vector2(0.5f, 0.25f), sheet.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
        }
    }
}
