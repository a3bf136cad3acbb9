using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// The location the quest takes place on: met while an entity with EntityId is on the location.
    /// </summary>
    public class SelectEntityIdCondition : Condition
    {
        public EntityIDs EntityId;
    }
}
