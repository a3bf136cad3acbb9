/*
 * Returns an entity's prefab by looking up its data model by id.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using UnityEngine;

public class PrefabManager : IPrefabManager
{
    public GameObject GetEntityPrefab(EntityIDs entityId) =>
        EntitySystemTools.GetDataModelById(entityId).Prefab;
}
