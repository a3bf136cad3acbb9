/*
 * Coordinates the entities placed on the current location. Report methods take entity controllers
 * and pass them to protected virtual On hooks. Each hook turns the controllers into their
 * EntityFullModel and raises the matching event only when the event has subscribers. Spawning
 * looks up a data model by id, instantiates the prefab from PrefabManager, initializes the
 * controller and attaches it under a parent entity or the location root. It then sets ParentGuid
 * and LocationId, registers the controller in LocationController.EntitiesOnLocation and only after
 * that calls OnEntityInitialied. Every lookup, kill and child query reads that shared list, and
 * the destroyed hook removes entries from it before raising EntityDestroyed.
 */
namespace DRARITEC.EntitySystem.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DRARITEC.EntitySystem.Blueprints.SpawnPointsBlueprint;
    using DRARITEC.EntitySystem.Components;
    using DRARITEC.EntitySystem.Managers.Save;
    using DRARITEC.EntitySystem.Models;
    using DRARITEC.EntitySystem.States;
    using DRARITEC.Unity.Extensions;
    using UnityDI;
    using UnityEngine;
        
public abstract class BaseEntitiesController : IEntitiesController, IDependent
{
    /// <summary>
    /// Subscribers receive the entity's model rather than its controller, so listeners never touch
    /// scene components through these events.
    /// </summary>
    public event Action<EntityFullModel> EntitySpawned;
    public event Action<EntityFullModel> EntityDestroyed;

    public event Action<EntityFullModel, Vector3> EntityDestinationReached;
    public event Action<EntityFullModel, EntitiesStates> EntityStateStartExecution;
    public event Action<EntityFullModel, EntitiesStates> EntityStateFinishExecution;
    public event Action<EntityFullModel, EntitiesStates> EntityStateChanged;
    public event Action<EntityFullModel, EntityInteractionType> EntityInteraction;
    public event Action<EntityFullModel, EntityStatus> EntityStatusChanged;

    public event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityEnter;
    public event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityExit;
    public event Action<EntityFullModel, List<EntityFullModel>> TriggerEntityStay;


    /// <summary>
    /// Injected by UnityDI. Its EntitiesOnLocation list is the registry that spawning adds to,
    /// destruction removes from, and every GetEntity/Kill method searches.
    /// </summary>
    [Dependency]
    public ILocationController LocationController { get; set; }

    [Dependency]
    public IPrefabManager PrefabManager { get; set; }

    /// <summary>
    /// Save-side lookups are left to subclasses; nothing in this class calls them.
    /// </summary>
    public abstract EntityFullModel GetEntityFromSave(EntityIDs entityId);
    public abstract EntityFullModel GetEntityFromSave(string guid);
    public abstract List<EntityFullModel> GetEntitiesFromSave(EntityIDs entityId);


/// <summary>
/// Each Report method is a public entry point that delegates to the virtual On hook of the same
/// name, so subclasses can override the hook while callers keep one stable API. The model overloads
/// let a trigger with no controller still report.
/// </summary>
public void ReportTriggerEntityEnter(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
   OnTriggerEntityEnter(triggerController, entitiesInTrigger);
}

public void ReportTriggerEntityEnter(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    OnTriggerEntityEnter(entityModel, entitiesInTrigger);
}

public void ReportTriggerEntityStay(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
   OnTriggerEntityStay(triggerController, entitiesInTrigger);
}

public void ReportTriggerEntityStay(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    OnTriggerEntityStay(entityModel, entitiesInTrigger);
}

public void ReportTriggerEntityExit(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
   OnTriggerEntityExit(triggerController, entitiesInTrigger);
}

public void ReportTriggerEntityExit(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    OnTriggerEntityExit(entityModel, entitiesInTrigger);
}

public void ReportEntitySpawned(BaseEntityController spawnedEntity)
{
    OnEntitySpawned(spawnedEntity);
}

public void ReportEntityDestroyed(BaseEntityController destroyedEntity)
{
   OnEntityDestroyed(destroyedEntity);
}

public void ReportEntityDestinationReached(BaseEntityController entity, Vector3 destination)
{
    OnEntityDestinationReached(entity, destination);
}

public void ReportEntityStateStartExecution(BaseEntityController entity, EntitiesStates state)
{
    OnEntityStateStartExecution(entity, state);
}

public void ReportEntityStateFinishExecution(BaseEntityController entity, EntitiesStates state)
{
    OnEntityStateFinishExecution(entity, state);
}

public void ReportEntityStateChanged(BaseEntityController entity, EntitiesStates state)
{
    OnEntityStateChanged(entity, state);
}

public void ReportEntityInteracted(BaseEntityController entity, EntityInteractionType interaction)
{
    OnEntityInteracted(entity, interaction);
}

public void ReportEntityStatusChanged(BaseEntityController entity, EntityStatus status)
{
    OnEntityStatusChanged(entity, status);
}

        
/// <summary>
/// Every hook in this group follows the same pattern: skip entirely when there are no subscribers,
/// otherwise pass entity.BaseModel along with the unchanged extra argument.
/// </summary>
protected virtual void OnEntityDestinationReached(BaseEntityController entity, Vector3 destination)
{
    if (this.EntityDestinationReached != null)
    {
        this.EntityDestinationReached(entity.BaseModel, destination);
    }
}

protected virtual void OnEntityStateStartExecution(BaseEntityController entity, EntitiesStates state)
{
    if (this.EntityStateStartExecution != null)
    {
        this.EntityStateStartExecution(entity.BaseModel, state);
    }
}

protected virtual void OnEntityStateFinishExecution(BaseEntityController entity, EntitiesStates state)
{
    if (this.EntityStateFinishExecution != null)
    {
        this.EntityStateFinishExecution(entity.BaseModel, state);
    }
}

protected virtual void OnEntityStateChanged(BaseEntityController entity, EntitiesStates state)
{
    if (this.EntityStateChanged != null)
    {
        this.EntityStateChanged(entity.BaseModel, state);
    }
}

protected virtual void OnEntityInteracted(BaseEntityController entity, EntityInteractionType interaction)
{
    if (this.EntityInteraction != null)
    {
        this.EntityInteraction(entity.BaseModel, interaction);
    }
}

protected virtual void OnEntityStatusChanged(BaseEntityController entity, EntityStatus status)
{
    if (this.EntityStatusChanged != null)
    {
        this.EntityStatusChanged(entity.BaseModel, status);
    }
}



/// <summary>
/// The model list is built with Select/ToList only when someone is subscribed. Each raise gets a
/// new list, so a handler can keep or change it without affecting the caller's controller list.
/// </summary>
protected virtual void OnTriggerEntityEnter(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityEnter != null)
    {
        this.TriggerEntityEnter(triggerController.BaseModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnTriggerEntityEnter(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityEnter != null)
    {
        this.TriggerEntityEnter(entityModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnTriggerEntityStay(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityStay != null)
    {
        this.TriggerEntityStay(triggerController.BaseModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnTriggerEntityStay(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityStay != null)
    {
        this.TriggerEntityStay(entityModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnTriggerEntityExit(BaseEntityController triggerController, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityExit != null)
    {
        this.TriggerEntityExit(triggerController.BaseModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnTriggerEntityExit(EntityFullModel entityModel, List<BaseEntityController> entitiesInTrigger)
{
    if (this.TriggerEntityExit != null)
    {
        this.TriggerEntityExit(entityModel, entitiesInTrigger.Select(x => x.BaseModel).ToList());
    }
}

protected virtual void OnEntitySpawned(BaseEntityController spawnedEntity)
{
    if (this.EntitySpawned != null)
    {
        this.EntitySpawned(spawnedEntity.BaseModel);
    }
}

/// <summary>
/// The controller is removed from the location registry before the event fires. A handler that
/// queries GetEntityOnLocation therefore no longer finds the destroyed entity.
/// </summary>
protected virtual void OnEntityDestroyed(BaseEntityController destroyedEntity)
{
    if (this.LocationController.EntitiesOnLocation.Contains(destroyedEntity))
    {
        this.LocationController.EntitiesOnLocation.Remove(destroyedEntity);
    }
        
    if (this.EntityDestroyed != null)
    {
        this.EntityDestroyed(destroyedEntity.BaseModel);
    }
}

/// <summary>
/// The parent is the first entity on the location whose EntityId matches parent; if no entity
/// matches, nothing is instantiated and null is returned. The transform values are applied in the
/// parent's local space.
/// </summary>
public virtual BaseEntityController SpawnNewEntity (EntityIDs entityId, EntityIDs parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
{
    var entityDataModel = EntitySystemTools.GetDataModelById(entityId);
        
    if (entityDataModel == null)
    {
        Debug.LogError("Can't find entity with id " + entityId);
        return null;
    }

    var parentEntity = this.GetEntityOnLocation(parent);
    
    if (parentEntity == null)
    {
        Debug.LogError("Can't find parent entity!");
        return null;
    }
        
    var instance = UnityEngine.Object.Instantiate(this.PrefabManager.GetEntityPrefab(entityDataModel.EntityId));
    var controller = instance.GetComponent<BaseEntityController>();
    controller.Init(entityDataModel, false);
        
    instance.transform.SetParent(parentEntity.gameObject.transform);
    instance.transform.localPosition = localPosition;
    instance.transform.localRotation = localRotation;
    instance.transform.localScale = localScale;
        
        
    // Records the hierarchy in the model by GUID, so SpawnSerializedEntity and GetDummyObject can
    // later find the parent among the entities on the location.
    controller.BaseModel.ParentGuid = parentEntity.BaseModel.EntitiyGuid;
    controller.BaseModel.LocationId = this.LocationController.CurrentSceneId;

    // Runs only after parenting and the local transform are set. Registration and
    // OnEntityInitialied follow, so handlers see the entity already placed and listed.
    controller.UpdatePositionInfo();
    this.LocationController.EntitiesOnLocation.Add(controller);
    controller.OnEntityInitialied();

    return controller;
}

/// <summary>
/// When a controller is passed in, it is reinitialized from its own model and moved to the model's
/// stored local position and rotation. It is not added to EntitiesOnLocation again, and its scale
/// is left unchanged.
/// </summary>
public virtual BaseEntityController SpawnSerializedEntity (BaseEntityController entityOnScene)
{
    if (entityOnScene != null)
    {
        Debug.Log("Entity " + entityOnScene.BaseModel.DataModel.EntityId + " with GUID " + entityOnScene.BaseModel.EntitiyGuid + " is already on scene");
        entityOnScene.Init(entityOnScene.BaseModel);
        entityOnScene.transform.localPosition = entityOnScene.BaseModel.LocalPosition;
        entityOnScene.transform.localRotation = entityOnScene.BaseModel.LocalRotation;
        entityOnScene.OnEntityInitialied();
        return entityOnScene;
    }

    // The remaining path instantiates a fresh prefab by the model's data id and initializes it
    // with the stored BaseModel.
    var entityDataModel = EntitySystemTools.GetDataModelById(entityOnScene.BaseModel.DataModel.EntityId);

    if (entityDataModel == null)
    {
        Debug.LogError("Can't find entity with id " + entityOnScene.BaseModel.DataModel.EntityId);
        return null;
    }

    var instance = UnityEngine.Object.Instantiate(this.PrefabManager.GetEntityPrefab(entityDataModel.EntityId));
    var controller = instance.GetComponent<BaseEntityController>();
    controller.Init(entityOnScene.BaseModel);
    // The parent is matched by ParentGuid, so it must already be registered on the location.
    // Restoring parents before their children is what makes this lookup succeed.
    var parentController = this.LocationController.EntitiesOnLocation.FirstOrDefault(x => x.BaseModel.EntitiyGuid == controller.BaseModel.ParentGuid);
    if (parentController == null)
    {
        Debug.LogWarning("Can't find parent with GUID: " + controller.BaseModel.ParentGuid + " for model " + controller.BaseModel.DataModel.EntityId + " and GUID " + controller.BaseModel.EntitiyGuid);
        // The prefab was already instantiated at this point, so it is destroyed here to avoid
        // leaving an unregistered orphan in the scene.
        GameObject.Destroy(instance);
        return null;
    }

    instance.transform.SetParent(parentController.gameObject.transform);
    instance.transform.localPosition = controller.BaseModel.LocalPosition;
    instance.transform.localRotation = controller.BaseModel.LocalRotation;
    instance.transform.localScale = controller.BaseModel.Scale;
    controller.UpdatePositionInfo();
    this.LocationController.EntitiesOnLocation.Add(controller);
    controller.OnEntityInitialied();

    return controller;
}

        
/// <summary>
/// A parent entity is used only when both a non-None parent id and an anchor are given. For
/// example, (id, someParent, null) skips the parent lookup completely and attaches the entity to
/// the location root.
/// </summary>
public virtual BaseEntityController SpawnNewEntity (EntityIDs entityId, EntityIDs parent, TransformAnchorComponent anchor = null)
{
    var entityDataModel = EntitySystemTools.GetDataModelById(entityId);
        
    if (entityDataModel == null)
    {
        Debug.LogError("Can't find entity with id " + entityId);
        return null;
    }

    BaseEntityController parentEntity = null;

    if (parent != EntityIDs.None && anchor != null)
    {
        parentEntity = this.GetEntityOnLocation(parent);
    
        if (parentEntity == null)
        {
            Debug.LogError("Can't find parent entity!");
            return null;
        }
    }
        
    var instance = UnityEngine.Object.Instantiate(this.PrefabManager.GetEntityPrefab(entityDataModel.EntityId));
    var controller = instance.GetComponent<BaseEntityController>();
    controller.Init(entityDataModel, false);
        
    if (parentEntity != null)
    {
        instance.transform.SetParent(parentEntity.gameObject.transform);
        instance.transform.localPosition = anchor.LocalPosition;
        instance.transform.localRotation = anchor.LocalRotation;
        instance.transform.localScale = anchor.Scale;
        controller.BaseModel.ParentGuid = parentEntity.BaseModel.EntitiyGuid;
    }
    else
    {
        instance.transform.SetParent(this.LocationController.LocationEntitiesRoot.gameObject.transform);
        controller.BaseModel.ParentGuid = this.LocationController.LocationEntitiesRoot.BaseModel.EntitiyGuid;
    }

        
    controller.BaseModel.LocationId = this.LocationController.CurrentSceneId;

            
    controller.UpdatePositionInfo();

    this.LocationController.EntitiesOnLocation.Add(controller);
    controller.OnEntityInitialied();

    return controller;
}
        
/// <summary>
/// The parent GUID must resolve to an entity on the location even when no anchor is passed;
/// otherwise the method logs an error and returns null before instantiating anything.
/// </summary>
public virtual BaseEntityController SpawnNewEntity (EntityIDs entityId, string spawnerParentGuid = "", TransformAnchorComponent anchor = null)
{
    var entityDataModel = EntitySystemTools.GetDataModelById(entityId);
        
    if (entityDataModel == null)
    {
        Debug.LogError("Can't find entity with id " + entityId);
        return null;
    }

    BaseEntityController parentEntity = null;

    parentEntity = this.GetEntityOnLocation(spawnerParentGuid);
    
    if (parentEntity == null)
    {
        Debug.LogError("Can't find parent entity!");
        return null;
    }
        
    var instance = UnityEngine.Object.Instantiate(this.PrefabManager.GetEntityPrefab(entityDataModel.EntityId));
    var controller = instance.GetComponent<BaseEntityController>();
    controller.Init(entityDataModel, false);
        
    // The anchor's local values are interpreted relative to the parent entity found by GUID.
    if (anchor != null)
    {
        instance.transform.SetParent(parentEntity.gameObject.transform);
        instance.transform.localPosition = anchor.LocalPosition;
        instance.transform.localRotation = anchor.LocalRotation;
        instance.transform.localScale = anchor.Scale;
    }

    // SetParent(Transform) keeps the world pose by default. An anchored entity therefore stays
    // where the parent-relative anchor placed it but ends up as a child of the location root, and
    // ParentGuid records the root, not the spawner.
    instance.transform.SetParent(this.LocationController.LocationEntitiesRoot.gameObject.transform);
    controller.BaseModel.ParentGuid = this.LocationController.LocationEntitiesRoot.BaseModel.EntitiyGuid;
    controller.BaseModel.LocationId = this.LocationController.CurrentSceneId;

    controller.UpdatePositionInfo();

    this.LocationController.EntitiesOnLocation.Add(controller);
    controller.OnEntityInitialied();
    return controller;
}

/// <summary>
/// Returns the first registered match in list order, or null. When several entities share an id,
/// the earlier-registered one wins.
/// </summary>
public virtual BaseEntityController GetEntityOnLocation(EntityIDs  entityId)
{
    return this.LocationController.EntitiesOnLocation.FirstOrDefault(x => x.EntityId == entityId);
}

public virtual BaseEntityController GetEntityOnLocation(string guid)
{
    return this.LocationController.EntitiesOnLocation.FirstOrDefault(x => x.BaseModel.EntitiyGuid == guid);
}

public virtual List<BaseEntityController> GetEntitiesOnLocation (EntityIDs entityId)
{
    return this.LocationController.EntitiesOnLocation.Where(x => x.EntityId == entityId).ToList();
}

/// <summary>
/// Matches any of the given ids; an empty array yields an empty list.
/// </summary>
public virtual List<BaseEntityController> GetEntitiesOnLocation(EntityIDs[] entityIds)
{
    return this.LocationController.EntitiesOnLocation.Where(x => entityIds.Contains(x.EntityId)).ToList();
}

public virtual List<BaseEntityController> GetEntitiesOnLocation (EntityType type)
{
    return this.LocationController.EntitiesOnLocation.Where(x => x.EntityType == type).ToList();
}



/// <summary>
/// GetEntitiesOnLocation returns a new list. If killing leads to OnEntityDestroyed removing entries
/// from EntitiesOnLocation, this loop is unaffected.
/// </summary>
public virtual void KillEntitiesOnLocationOfType(EntityType type)
{
    var list = this.GetEntitiesOnLocation(type);

    foreach (var entity in list)
    {
        if (entity != null)
        {
            entity.Kill();
        }
    }
}

public virtual void KillEntityOnLocation(EntityIDs entityToKill)
{
    var entity = this.GetEntityOnLocation(entityToKill);

    if (entity == null)
    {
        Debug.LogError("Can't find entity to kill with ID: " + entityToKill);
        return;
    }

    entity.Kill();
}

public virtual void KillEntitiesOnLocation(EntityIDs entityId)
{
    var list = this.GetEntitiesOnLocation(entityId);

    foreach (var entity in list)
    {
        if (entity != null)
        {
            entity.Kill();
        }
    }
}

        
/// <summary>
/// Kills up to amount entities, taking them in registry order. With 3 matches and amount 5, it logs
/// "Only 3 ... found" and kills all 3. With amount 0 or a negative value, the first branch runs,
/// its loop never executes, and nothing is killed.
/// </summary>
public virtual void KillEntitiesOnLocation(EntityIDs entityId, int amount)
{
    var list = this.GetEntitiesOnLocation(entityId);
    if (amount <= list.Count)
    {
        for (var index = 0; index < amount; index++)
        {
            list[index].Kill();
        }   
    }
    else
    {
        Debug.LogWarning("[KillEntities] Only " + list.Count + " with id " + entityId + " found!");
        for (var index = 0; index < list.Count; index++)
        {
            list[index].Kill();
        }
    }
}

public virtual void KillEntityOnLocation(string guid)
{
    var entity = this.GetEntityOnLocation(guid);

    if (entity == null)
    {
        Debug.LogError("Can't find entity to kill with GUID: " + guid);
        return;
    }

    entity.Kill();
}

        
/// <summary>
/// Collects the entity controllers among the transform children returned by GetChildren; children
/// without a BaseEntityController are skipped. The result depends on the scene hierarchy, not on
/// ParentGuid, so root-parented spawns from the GUID overload are not listed under their spawner.
/// </summary>
public virtual List<BaseEntityController> GetChildEntitiesOnLocation(string guid)
{
    var controller = this.GetEntityOnLocation(guid);
            
    var list = new List<BaseEntityController>();

    foreach (var child in controller.transform.GetChildren())
    {
        if (child.gameObject.GetComponent<BaseEntityController>() != null)
        {
            var childController = child.gameObject.GetComponent<BaseEntityController>();
            list.Add(childController);
        }
    }

    return list;
}

/// <summary>
/// Builds a visual copy of a model under its parent with the stored local transform. The copy is
/// never initialized, registered in EntitiesOnLocation or announced by an event, so the caller owns
/// its lifetime.
/// </summary>
public virtual GameObject GetDummyObject (EntityFullModel entityFullModel)
{
    var entityDataModel = EntitySystemTools.GetDataModelById(entityFullModel.DataModel.EntityId);
    BaseEntityController parentEntity = null;
    parentEntity = this.GetEntityOnLocation(entityFullModel.ParentGuid);

    if (parentEntity == null)
    {
        Debug.LogError("Can't find parent entity!");
        return null;
    }
    
    var instance = UnityEngine.Object.Instantiate(this.PrefabManager.GetEntityPrefab(entityDataModel.EntityId));

    instance.transform.SetParent(parentEntity.gameObject.transform);
    instance.transform.localPosition = entityFullModel.LocalPosition;
    instance.transform.localRotation = entityFullModel.LocalRotation;
    instance.transform.localScale = entityFullModel.Scale;

    return instance;
}


/// <summary>
/// Required by IDependent; this class does no work after injection.
/// </summary>
public void OnInjected()
{

}
}

}
