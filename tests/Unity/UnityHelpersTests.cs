/*
 * Checks runtime helpers against engine objects: hardware button events, CompactMaterial decoding,
 * prefab instancing and scene search, PrefabFX playback with pooling, resource and
 * ScriptableObject loading, and per-renderer material copies. Each test builds its objects in the
 * scene supplied by EngineTest. It then advances frames with EngineDriver and reads the observable
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity;
using DRARITEC.Unity.ObjectPool;
using DRARITEC.Unity.Platform;
using UnityDI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class UnityHelpersTests : EngineTest
    {
        /// <summary>
        /// Base64 image payloads for the colour and alpha channels of the 2x2 CompactMaterial built
        /// at 114.
        /// </summary>
        private const string RgbPng = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR42mP4z8DAAMIM/4EAAB/uBfvxq7p3AAAAAElFTkSuQmCC";
        private const string AlphaPng = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAQAAADYv8WvAAAAEklEQVR42mNgYGAIZWBYxfAfAAUFAf+f6KfrAAAAAElFTkSuQmCC";

        [Fact]
        public void HardwareButtonsRaiseTheirEventsOnPress()
        {
            var buttons = new GameObject("Buttons").AddComponent<AndroidHardwareButtonManager>();
            var pressed = new List<string>();
            buttons.BackButtonDown += () => pressed.Add("back");
            buttons.HomeButtonDown += () => pressed.Add("home");
            buttons.MenuButtonDown += () => pressed.Add("menu");

            // Escape stays held across both frames and into the next step. Back is still recorded
            // only once, so events fire on the press and not while the key is held.
            Input.SetKey(KeyCode.Escape, true);
            EngineDriver.Run(2);
            Input.SetKey(KeyCode.Menu, true);
            Input.SetKey(KeyCode.Home, true);
            // Menu is set before Home, yet home is reported first, so the manager raises events in
            // a fixed order within a frame.
            EngineDriver.Step();

            Assert.Equal(new[] { "back", "home", "menu" }, pressed);
        }

        [Fact]
        public void CompactMaterialDecodesItsImageAndAlpha()
        {
            CompactMaterial compact;
            var json = "{\"_width\": 2, \"_height\": 2, \"_rgbData\": \"" + RgbPng + "\", \"_alphaData\": \"" + AlphaPng + "\", \"_alphaCompression\": \"Png\"}";
            // The temporary resource exists only for this load and is removed when the using block
            // ends.
            using (new TempResources(("Icons/Sword.json", json)))
                compact = Resources.Load<CompactMaterial>("Icons/Sword");
            compact.Shader = Shader.Find("Unlit/Transparent");

            var material = compact.LoadMaterial();

            var texture = (Texture2D)material.mainTexture;
            // The colour and alpha images are merged into one ARGB32 texture on the chosen shader.
            Assert.Equal(("Unlit/Transparent", TextureFormat.ARGB32), (material.shader.name, texture.format));
            // The alpha of each pixel comes from the separate alpha image, not from the colour
            // data.
            Assert.Equal(new[] { new Color32(0, 0, 255, 170), new Color32(255, 255, 255, 255), new Color32(255, 0, 0, 0), new Color32(0, 255, 0, 85) },
                texture.GetPixels32(0));
        }

        [Fact]
        public void GameObjectUtilsInstantiateAndSearchTheScene()
        {
            var prefab = new GameObject("Crate");
            prefab.AddComponent<BoxCollider>();
            var shelf = new GameObject("Shelf");
            shelf.transform.position = new Vector3(5f, 0f, 0f);

            var crate = GameObjectUtils.InstantiatePrefabAndGetComponent<BoxCollider>(prefab, shelf.transform);
            var missing = GameObjectUtils.InstantiatePrefabAndGetComponent<SphereCollider>(prefab);

            // The shelf sits at x = 5 and the crate's local x is -5, so instancing keeps the world
            // position and only reparents.
            Assert.Equal((shelf.transform, new Vector3(-5f, 0f, 0f)), (crate.transform.parent, crate.transform.localPosition));
            // The clone is still made; only the requested component lookup returns null.
            Assert.Null(missing);
            // Three colliders: the prefab itself, the clone at 135 and the clone made at 136.
            Assert.Equal(3, GameObjectUtils.FindComponentsInScene<BoxCollider>().Count());
            // The search yields the root before its descendants.
            Assert.Equal(new[] { "Shelf", "Crate(Clone)" }, GameObjectUtils.FindObjects(shelf, go => true).Select(go => go.name));
        }

        [Fact]
        public void FindComponentsInSceneFindsTheComponentsThatImplementAnInterface()
        {
            var buttons = new GameObject("Buttons").AddComponent<AndroidHardwareButtonManager>();

            // The search matches components through an interface they implement, not just concrete
            // types.
            Assert.Equal(new[] { buttons }, GameObjectUtils.FindComponentsInScene<IDependent>());
        }

        [Fact]
        public void PrefabFXPlaysThenReturnsToItsPool()
        {
            var original = new GameObject("Burst");
            original.AddComponent<PrefabFX>();
            var main = original.AddComponent<ParticleSystem>().main;
            main.loop = false;
            main.duration = 0.5f;
            original.AddComponent<Animator>().AddState("Base Layer.Burst", 0.5f);
            var pool = new PoolManager();
            // Pop hands out a pooled instance, which later returns to the pool's holder.
            var fx = pool.Pop(original).Instance.GetComponent<PrefabFX>();
            PrefabFX finished = null;
            fx.FinishedPlaying += f => finished = f;

            fx.Play(pool);
            EngineDriver.Run(5);
            // Both the particle system and the animator are tracked while they play.
            Assert.Equal(2, fx.PlayingObjects.Count());
            // Both run for 0.5 s, so finishing within 60 frames is expected. RunUntil reports
            // whether the condition held in time.
            Assert.True(EngineDriver.RunUntil(() => finished != null, 60));

            Assert.Same(fx, finished);
            // Once finished, the instance is reparented back under the pool's holder.
            Assert.Equal("PoolHeap", fx.transform.parent.name);
        }

        [Fact]
        public void PrefabFXStopEndsLoopingAnimations()
        {
            var fx = new GameObject("Glow").AddComponent<PrefabFX>();
            var animation = fx.gameObject.AddComponent<Animation>();
            // The looping clip never ends on its own, so only Stop can finish the effect.
            animation.AddClip("Pulse", 1f, true);
            var finished = 0;
            fx.FinishedPlaying += f => finished++;

            fx.Play();
            EngineDriver.Run(60);
            fx.Stop(true);

            // Stop raises FinishedPlaying exactly once and halts the animation.
            Assert.Equal((1, false), (finished, animation.isPlaying));
        }

        [Fact]
        public void PrefabFXFinishesWhenAChildAnimatorIsDestroyed()
        {
            var fx = new GameObject("Spark").AddComponent<PrefabFX>();
            var flare = new GameObject("Flare");
            flare.transform.parent = fx.transform;
            flare.AddComponent<Animator>().AddState("Base Layer.Flare", 2f);
            var finished = 0;
            fx.FinishedPlaying += f => finished++;

            fx.Play();
            EngineDriver.Run(5);
            // Destroying a playing child animator counts as that part finishing, letting the
            // effect complete.
            UnityEngine.Object.Destroy(flare);
            EngineDriver.Run(5);

            Assert.Equal((1, false), (finished, fx.IsPlaying));
        }

        [Fact]
        public void ResourceReaderOpensTextAssets()
        {
            var reader = new ResourceReader();
            // OpenFile returns a line reader over a text asset. This one begins with a
            // semicolon-separated header.
            Assert.StartsWith("ModelName;", reader.OpenFile("Config/Generated/DeviceDatabase").ReadLine());
            Assert.Null(reader.TryOpenFile("Config/Missing"));
            // TryOpenFile returns null for a missing file, while OpenFile throws.
            Assert.Throws<Exception>(() => reader.OpenFile("Config/Missing"));
        }

        [Fact]
        public void ScriptableObjectUtilsLoadHiddenAssets()
        {
            var data = ScriptableObjectUtils.LoadFromResource<QualityLevelData>(QualityLevelData.FileName);
            // Loaded assets are marked HideAndDontSave.
            Assert.Equal(HideFlags.HideAndDontSave, data.hideFlags);
            Assert.NotEmpty(data.Levels);
            // This asset path produces no object, and the call returns null rather than throwing.
            Assert.Null(ScriptableObjectUtils.LoadFromAsset<QualityLevelData>("Assets/QualityLevelData.asset"));
        }

        [Fact]
        public void SharedMaterialDetacherGivesTheRendererItsOwnCopy()
        {
            var shared = new Material(Shader.Find("Standard"));
            var rock = new GameObject("Rock");
            // The object starts inactive so the detacher is attached before it runs. Activating it
            // then triggers the detach.
            rock.SetActive(false);
            var renderer = rock.AddComponent<Renderer>();
            renderer.sharedMaterial = shared;
            rock.AddComponent<SharedMaterialDetacher>();
            rock.SetActive(true);

            // The renderer now returns its own material, not the shared one.
            var copy = renderer.material;
            UnityEngine.Object.DestroyImmediate(rock);

            Assert.NotSame(shared, copy);
            // Unity's == reports destroyed objects as null. The copy goes with its object, while
            // the shared material survives.
            Assert.True(copy == null);
            Assert.False(shared == null);
        }
    }
}
