using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when Amount entities are destroyed, or with IsAll when none with the id is left on the
    /// location.
    /// </summary>
    public class KillEntityCondition : Condition
    {
        public bool IsAll;
        public bool UseGuid;
        public EntityIDs EntityId;
        public string Guid;
        public string GameObjectName;
        public int Amount;
    }
}
