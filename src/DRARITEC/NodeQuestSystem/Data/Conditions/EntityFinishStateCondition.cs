using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.States;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when Amount entities have finished executing EntityState.
    /// </summary>
    public class EntityFinishStateCondition : Condition
    {
        public bool UseGuid;
        public EntityIDs EntityId;
        public string Guid;
        public string GameObjectName;
        public EntitiesStates EntityState;
        public int Amount;
    }
}
