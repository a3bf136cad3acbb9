using System;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    /// <summary>
    /// Entities to kill: one by GUID, all of an id, or an amount of an id.
    /// </summary>
    [Serializable]
    public class EntityAmountPair
    {
        public bool UseGuid;
        public string Guid;
        public bool IsAll;
        public EntityIDs EntityId;
        public int Amount;
    }
}
