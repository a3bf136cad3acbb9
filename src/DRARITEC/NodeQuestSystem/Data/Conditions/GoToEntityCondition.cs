using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when a character reaches the target entity, or any entity of TargetEntityType when
    /// TargetEntity is None.
    /// </summary>
    public class GoToEntityCondition : Condition
    {
        public EntityIDs TargetEntity;
        public EntityType TargetEntityType;
    }
}
