using System;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    /// <summary>
    /// Count entities to spawn over the spawners chosen by GUID or id.
    /// </summary>
    [Serializable]
    public class SpawnEntityQuestData : QuestData
    {
        public EntityIDs EntityToSpawn;
        public bool UseGuid;
        public EntityIDs SpawnerId;
        public string SpawnerGuid;
        public string SpawnerGameObjectName;
        public int Count;
        public bool DestroyPrevEntities;
    }
}
