using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the entity is created.
    /// </summary>
    public class SpawnEntityCondition : Condition
    {
        public bool UseGuid;
        public EntityIDs EntityId;
        public string Guid;
        public string GameObjectName;
    }
}
