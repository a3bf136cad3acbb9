using System;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    /// <summary>
    /// Entities whose current state is started; with WaitForEnd the step waits until Amount of them
    /// have finished it.
    /// </summary>
    [Serializable]
    public class EntityExecutionPair
    {
        public EntityIDs EntityId;
        public bool UseGuid;
        public string Guid;
        public string GameObjectName;
        public int Amount;
        public bool WaitForEnd;
    }
}
