using System;
using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    /// <summary>
    /// One entity per spawner, moved over an entity or a named object plus an offset.
    /// </summary>
    [Serializable]
    public class SpawnControllerEntityQuestData : QuestData
    {
        public bool UseGuid;
        public string SpawnerGuid;
        public EntityIDs SpawnerId;
        public bool DestroyPrevEntities;
        public EntityIDs EntityToSpawn;
        public EntityIDs SpawnOverEntityId;
        public bool IsScreenPosiiton;
        public string SpawnOverGameObjectName;
        public Vector3 PositionOffset;
    }
}
