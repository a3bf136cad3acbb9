/*
 * Tests PrefabRef placeholders, which are replaced by their prefab on Awake, and the component
 * search that looks through them while they are inactive. It also tests ResourcesPrefabLocator
 * loading prefabs from a temporary resources folder.
 */
using DRARITEC.Unity.PrefabUtils;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class PrefabUtilsTests : EngineTest
    {
        private static GameObject Prefab()
        {
            var prefab = new GameObject("LampPrefab");
            prefab.AddComponent<SphereCollider>();
            prefab.transform.localScale = Vector3.one * 2f;
            return prefab;
        }

        private static GameObject Placeholder(string name, Transform parent, params GameObject[] prefabs)
        {
            var placeholder = new GameObject(name);
            placeholder.transform.SetParent(parent, false);
            // Placeholders start inactive so that PrefabRef wakes only when the test activates
            // them. Each prefab passed in adds another PrefabRef, and a null one leaves a
            // PrefabRef without a prefab.
            placeholder.SetActive(false);
            foreach (var prefab in prefabs)
                placeholder.AddComponent<PrefabRef>().prefab = prefab;
            return placeholder;
        }

        [Fact]
        public void PlaceholderIsReplacedByItsPrefabOnAwake()
        {
            var room = new GameObject("Room");
            room.transform.position = new Vector3(10f, 0f, 0f);
            var placeholder = Placeholder("Lamp", room.transform, Prefab());
            placeholder.transform.localPosition = new Vector3(1f, 2f, 3f);

            // Activation runs Awake, which swaps the placeholder for an instance of its prefab.
            placeholder.SetActive(true);

            var lamp = room.transform.Find("Lamp");
            Assert.True(placeholder == null);
            // The instance keeps the placeholder's name and local position under Room, and has
            // scale 1 instead of the prefab's 2.
            Assert.Equal((new Vector3(1f, 2f, 3f), Vector3.one), (lamp.localPosition, lamp.localScale));
            Assert.NotNull(lamp.GetComponent<SphereCollider>());
        }

        [Fact]
        public void ComponentSearchSkipsPlaceholdersWithoutPrefab()
        {
            var hud = new GameObject("Hud");
            hud.SetActive(false);
            // The first PrefabRef has no prefab and the second points to the collider prefab.
            Placeholder("Slot", hud.transform, null, Prefab());

            var found = PrefabRef.FindComponentInChildren<SphereCollider>(hud);

            // The collider is found on an object named Slot under Hud, although Hud is inactive
            // and the first PrefabRef has no prefab.
            Assert.Equal(("Slot", hud.transform), (found.name, found.transform.parent));
        }

        [Fact]
        public void LocatorLoadsTheFirstPathNamingThePrefab()
        {
            var locator = new GameObject("Locator").AddComponent<ResourcesPrefabLocator>();
            locator.PrefabPaths.Add("Prefabs/Coin");
            // The prefab is described in a JSON file placed in a temporary resources folder for
            // the length of this block.
            using (new TempResources(("Prefabs/Coin.json", "{\"name\": \"Coin\", \"components\": []}")))
            {
                Assert.Equal("Coin", locator.GetPrefab("Coin").name);
                Assert.Null(locator.GetPrefab("Gem"));
            }
            // A name that no path provides returns null and logs an error naming it in quotes.
            Assert.Contains(EngineDriver.Log, line => line.Key == LogType.Error && line.Value.Contains("\"Gem\""));
        }
    }
}
