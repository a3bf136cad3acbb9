/*
 * Tests EntitiesController against a location prefab loaded from Resources under an inactive
 * MainScene. The constructor registers the controller under three types, sets SceneObject.Builder,
 * subscribes to spawn and destroy events, and then activates the scene and steps one frame. Each
 * test therefore starts after the location's initial spawns. The tests cover spawning with parents
 * and anchors, lookups, kills, respawning from saved data, relayed state, trigger and interaction
 * events, and logging for missing parents and short kills.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Xunit;

namespace Game.Tests.EntitySystem
{
    public class EntitiesControllerTests : EngineTest
    {
        /// <summary>
        /// An ordered text log of controller events. The four spawns from setup come first, which
        /// is why later tests skip a fixed count.
        /// </summary>
        private readonly List<string> _events = new List<string>();
        private readonly EntitiesController _controller;

        /// <summary>MainScene as the installer joins it: the location registered, then woken.</summary>
        public EntitiesControllerTests()
        {
            var scene = new GameObject("MainScene");
            // Unity runs no Awake under an inactive parent, so the location and its entities wake
            // only after the container is set as SceneObject.Builder.
            scene.SetActive(false);
            var location = Object.Instantiate(Resources.Load<GameObject>("EntitySystem/Location"), scene.transform);
            // All three registrations of EntitiesController are expected to resolve to one
            // instance, which the two Assert.Same calls check.
            var container = new Container()
                .RegisterType<EntitiesController>()
                .RegisterType<BaseEntitiesController, EntitiesController>()
                .RegisterType<IEntitiesController, EntitiesController>()
                .RegisterType<IPrefabManager, PrefabManager>()
                .RegisterInstance<ILocationController>(location.GetComponent<LocationController>());
            SceneObject.Builder = container;
            _controller = container.Resolve<EntitiesController>();
            Assert.Same(_controller, container.Resolve<IEntitiesController>());
            Assert.Same(_controller, container.Resolve<BaseEntitiesController>());
            // Spawn lines use the guid and destroy lines use the data model's id, so they read
            // "spawned kira" but "destroyed Kira".
            _controller.EntitySpawned += m => _events.Add("spawned " + m.EntitiyGuid);
            _controller.EntityDestroyed += m => _events.Add("destroyed " + m.DataModel.EntityId);
            scene.SetActive(true);
            // One frame lets the woken location spawn its entities before any test runs.
            EngineDriver.Step(0.1f);
        }

        private BaseEntityController Entity(string guid) => _controller.GetEntityOnLocation(guid);

        [Fact]
        public void SpawnsTheLocationAndNewEntitiesAndFindsThem()
        {
            // Setup spawns exactly these four, in this order. Artem still gets a spawned event,
            // and the log shows it was found already on the scene.
            Assert.Equal(new[] { "spawned town", "spawned artem", "spawned kira", "spawned industrial" }, _events);
            Assert.Contains(EngineDriver.Log, l => l.Value == "Entity Artem with GUID artem is already on scene");
            Assert.Equal(new Vector3(1, 0, 0), Entity("artem").transform.localPosition);

            var anchor = EntitySystemTools.GetDataModelById(EntityIDs.Town).Components.OfType<TransformAnchorComponent>().First();
            // These are three overloads: an anchor component taken from the town's data model, a
            // second id only, and an explicit parent with local position, rotation and scale.
            var viktor = _controller.SpawnNewEntity(EntityIDs.Viktor, EntityIDs.Town, anchor);
            var philipp = _controller.SpawnNewEntity(EntityIDs.Philipp, "artem");
            var gameplay = _controller.SpawnNewEntity(EntityIDs.Gameplay, EntityIDs.Artem, Vector3.up, Quaternion.identity, Vector3.one);
            // The anchor supplies the local position (0,0,5) and the town as parent guid.
            Assert.Equal(new Vector3(0, 0, 5), viktor.BaseModel.LocalPosition);
            Assert.Equal("town", viktor.BaseModel.ParentGuid);
            Assert.Equal("MainScene", viktor.BaseModel.LocationId);
            // Although the call passed "artem", Philipp is expected under the town's transform.
            Assert.Same(Entity("town").transform, philipp.transform.parent);
            Assert.Same(Entity("artem").transform, gameplay.transform.parent);
            Assert.Equal("Character(Clone)", viktor.name);

            Assert.Same(viktor, _controller.GetEntityOnLocation(EntityIDs.Viktor));
            Assert.Equal(4, _controller.GetEntitiesOnLocation(EntityType.Character).Count);
            Assert.Equal(2, _controller.GetEntitiesOnLocation(new[] { EntityIDs.Kira, EntityIDs.Gameplay }).Count);
            // Town's children come back in spawn order. Gameplay is not listed because its parent
            // is artem.
            Assert.Equal(new[] { "artem", "kira", "industrial", viktor.BaseModel.EntitiyGuid, philipp.BaseModel.EntitiyGuid },
                _controller.GetChildEntitiesOnLocation("town").Select(x => x.BaseModel.EntitiyGuid));

            // The dummy takes the model's parent but is kept out of EntitiesOnLocation.
            var dummy = _controller.GetDummyObject(viktor.BaseModel);
            Assert.Same(Entity("town").transform, dummy.transform.parent);
            Assert.DoesNotContain(dummy.GetComponent<BaseEntityController>(), _controller.LocationController.EntitiesOnLocation);
        }

        [Fact]
        public void KillsSavesAndRespawnsSerializedEntities()
        {
            _controller.SpawnNewEntity(EntityIDs.Viktor, "town");
            _controller.SpawnNewEntity(EntityIDs.Viktor, "town");
            var kira = Entity("kira");
            // Of the two Viktors just spawned, a count of 1 kills one and leaves the other, as
            // Assert.Single checks.
            _controller.KillEntitiesOnLocation(EntityIDs.Viktor, 1);
            _controller.KillEntityOnLocation("kira");
            Assert.Single(_controller.GetEntitiesOnLocation(EntityIDs.Viktor));
            _controller.KillEntitiesOnLocationOfType(EntityType.Character);
            EngineDriver.Step(0.1f);
            // Skip(6) passes over the four setup spawns and the two Viktor spawns. The killed
            // Viktor and Kira come first, then Artem and the remaining Viktor from the kill by
            // type.
            Assert.Equal(new[] { "destroyed Viktor", "destroyed Kira", "destroyed Artem", "destroyed Viktor" }, _events.Skip(6));

            _controller.ValidateEntitiesOnLocation();
            // After validation only the non-character entities, town and industrial, remain
            // listed.
            Assert.Equal(new[] { "town", "industrial" }, _controller.LocationController.EntitiesOnLocation.Select(x => x.BaseModel.EntitiyGuid));
            Assert.Same(Entity("town").BaseModel, _controller.GetEntityFromSave("town"));
            // Kira was killed, so no saved model is found for her.
            Assert.Null(_controller.GetEntityFromSave(EntityIDs.Kira));

            // Respawning from the killed Kira gives a new instance under the same guid, at her
            // saved position (-1,0,0).
            var respawned = _controller.SpawnSerializedEntity(kira);
            Assert.NotSame(kira, respawned);
            Assert.Same(respawned, Entity("kira"));
            Assert.Equal(new Vector3(-1, 0, 0), respawned.transform.localPosition);
        }

        [Fact]
        public void RelaysStatesAndReportsWithTheirModels()
        {
            var gameplay = _controller.SpawnNewEntity(EntityIDs.Gameplay, EntityIDs.None);
            _controller.EntityStateChanged += (m, s) => _events.Add("changed " + s);
            _controller.EntityStateStartExecution += (m, s) => _events.Add("start " + s);
            _controller.EntityStateFinishExecution += (m, s) => _events.Add("finish " + m.DataModel.EntityId);
            _controller.TriggerEntityEnter += (m, l) => _events.Add(m.EntitiyGuid + " entered by " + l.Single().EntitiyGuid);
            _controller.EntityInteraction += (m, i) => _events.Add(i + " " + m.EntitiyGuid);

            // One call with true is expected to raise changed, start and finish in that order, and
            // to leave an EntityState component.
            gameplay.SetStateScript(EntitiesStates.Gameplay_Finish, true);
            _controller.ReportTriggerEntityEnter(Entity("town"), new List<BaseEntityController> { Entity("kira") });
            _controller.ReportEntityInteracted(Entity("artem"), EntityInteractionType.Taps);

            // Skip(5) passes over the four setup spawns and the gameplay spawn.
            Assert.Equal(new[] { "changed Gameplay_Finish", "start Gameplay_Finish", "finish Gameplay", "town entered by kira", "Taps artem" },
                _events.Skip(5));
            Assert.NotNull(gameplay.GetComponent<EntityState>());
        }

        [Fact]
        public void MissingParentsAndShortKillsAreLogged()
        {
            // Gameplay with no parent, and Viktor under Philipp (who is not on the scene), both
            // return null.
            Assert.Null(_controller.SpawnNewEntity(EntityIDs.Gameplay));
            Assert.Null(_controller.SpawnNewEntity(EntityIDs.Viktor, EntityIDs.Philipp, Vector3.zero, Quaternion.identity, Vector3.one));
            _controller.KillEntityOnLocation("nobody");
            _controller.KillEntitiesOnLocation(EntityIDs.Artem, 3);

            // After the first four log entries come three errors, for the two failed spawns and
            // the unknown guid, then a warning for asking to kill three Artems when only one
            // exists.
            Assert.Equal(new[] { LogType.Error, LogType.Error, LogType.Error, LogType.Warning }, EngineDriver.Log.Skip(4).Select(l => l.Key));
            // The short kill still removes the one Artem that exists.
            Assert.Empty(_controller.GetEntitiesOnLocation(EntityIDs.Artem));
        }
    }
}
