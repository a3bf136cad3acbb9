using System;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.States;

namespace DRARITEC.NodeQuestSystem.Data.EntitySystem
{
    /// <summary>
    /// The state to give entities on the location, or their saved models when InSave.
    /// </summary>
    [Serializable]
    public class EntityIdStatePair
    {
        public bool InSave;
        public bool UseGuid;
        public string Guid;
        public EntityIDs EntityId;
        public EntitiesStates EntitiesState;
        public bool IsImmediate;
    }
}
