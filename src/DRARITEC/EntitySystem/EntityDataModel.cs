/*
 * Serializable definition of one entity: its id, state pairs, prefab and data components, such as
 * the spawn anchors that SpawnerController reads.
 */
using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem.Components;
using UnityEngine;

namespace DRARITEC.EntitySystem
{
    [Serializable]
    public class EntityDataModel
    {
        public EntityIDs EntityId;

        public List<EntityStatePair> States = new List<EntityStatePair>();

        public GameObject Prefab;

        public List<BaseEntityComponent> Components = new List<BaseEntityComponent>();
    }
}
