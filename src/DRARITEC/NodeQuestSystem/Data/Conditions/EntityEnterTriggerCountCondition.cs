using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the entity has entered (Enter) or left (Exit) the trigger TriggeringAmount times.
    /// </summary>
    public class EntityEnterTriggerCountCondition : Condition
    {
        public bool UseTriggerGuid;
        public EntityIDs TriggerId;
        public string TriggerGuid;
        public string TriggerGameObjectName;
        public bool UseEntityGuid;
        public EntityIDs EntityId;
        public string EntityGuid;
        public string EntityGameObjectName;
        public bool Enter;
        public bool Exit;
        public int TriggeringAmount;
    }
}
