/*
 * Links entity controllers, which report their lifecycle through the Report methods, with the code
 * that listens to the matching events or spawns, looks up and kills entities. A
 * BaseEntityController reports its spawn when initialised, each state change in SetStateScript,
 * the start and finish of a state run around its script, and its destruction in Kill before
 * destroying its object. In EntitiesController, the save lookups read models stored at the last
 * ValidateEntitiesOnLocation, while the location lookups read controllers in the scene.
 */
using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem.Components;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using UnityEngine;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// The entities on the location: entity controllers report to it, quest actions spawn, find and kill
    /// through it and listen to its events.
    /// </summary>
    public interface IEntitiesController
    {
        event Action<EntityFullModel> EntitySpawned;
        event Action<EntityFullModel> EntityDestroyed;
        event Action<EntityFullModel, Vector3> EntityDestinationReached;
        /// <summary>
        /// The start and finish events come before and after the state script's Execute, and both
        /// are raised even when the model names no script for the state.
        /// </summary>
        event Action<EntityFullModel, EntitiesStates> EntityStateStartExecution;
        event Action<EntityFullModel, EntitiesStates> EntityStateFinishExecution;
        /// <summary>
        /// Follows every SetStateScript, after the new script is added, whether or not the state
        /// runs at once.
        /// </summary>
        event Action<EntityFullModel, EntitiesStates> EntityStateChanged;
        event Action<EntityFullModel, EntityInteractionType> EntityInteraction;
        event Action<EntityFullModel, EntityStatus> EntityStatusChanged;
        event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityEnter;
        event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityExit;
        event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityStay;

        /// <summary>
        /// In EntitiesController this returns the first saved model with this id, or null if there
        /// is none; GetEntitiesFromSave returns all of them.
        /// </summary>
        EntityFullModel GetEntityFromSave(EntityIDs entityId);
        EntityFullModel GetEntityFromSave(string guid);
        List<EntityFullModel> GetEntitiesFromSave(EntityIDs entityId);

        void ReportTriggerEntityEnter(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger);
        void ReportTriggerEntityEnter(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger);
        void ReportTriggerEntityStay(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger);
        void ReportTriggerEntityStay(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger);
        void ReportTriggerEntityExit(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger);
        void ReportTriggerEntityExit(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger);
        void ReportEntitySpawned(BaseEntityController spawnedEntity);
        void ReportEntityDestroyed(BaseEntityController destroyedEntity);
        void ReportEntityDestinationReached(BaseEntityController entity, Vector3 destination);
        void ReportEntityStateStartExecution(BaseEntityController entity, EntitiesStates state);
        void ReportEntityStateFinishExecution(BaseEntityController entity, EntitiesStates state);
        void ReportEntityStateChanged(BaseEntityController entity, EntitiesStates state);
        void ReportEntityInteracted(BaseEntityController entity, EntityInteractionType interaction);
        void ReportEntityStatusChanged(BaseEntityController entity, EntityStatus status);

        BaseEntityController SpawnNewEntity(EntityIDs entityId, EntityIDs parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale);
        BaseEntityController SpawnNewEntity(EntityIDs entityId, EntityIDs parent, TransformAnchorComponent anchor = null);
        /// <summary>
        /// SpawnerController passes its own GUID as the spawner parent and one anchor per call, and
        /// counts only non-null returns as spawned.
        /// </summary>
        BaseEntityController SpawnNewEntity(EntityIDs entityId, string spawnerParentGuid = "", TransformAnchorComponent anchor = null);
        /// <summary>
        /// LocationController.Start calls this for each entity placed under its root, iterating a
        /// copy of EntitiesOnLocation so the list can change during the calls.
        /// </summary>
        BaseEntityController SpawnSerializedEntity(BaseEntityController entityOnScene);

        BaseEntityController GetEntityOnLocation(EntityIDs entityId);
        BaseEntityController GetEntityOnLocation(string guid);
        List<BaseEntityController> GetEntitiesOnLocation(EntityIDs entityId);
        List<BaseEntityController> GetEntitiesOnLocation(EntityIDs[] entityIds);
        List<BaseEntityController> GetEntitiesOnLocation(EntityType type);
        List<BaseEntityController> GetChildEntitiesOnLocation(string guid);

        void KillEntitiesOnLocationOfType(EntityType type);
        void KillEntityOnLocation(EntityIDs entityToKill);
        void KillEntityOnLocation(string guid);
        void KillEntitiesOnLocation(EntityIDs entityId);
        void KillEntitiesOnLocation(EntityIDs entityId, int amount);

        GameObject GetDummyObject(EntityFullModel entityFullModel);
    }
}
