using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the player has interacted in the InteractionType way with InteractionAmount
    /// different entities.
    /// </summary>
    public class EntityInteractedCondition : Condition
    {
        public bool UseGuid;
        public EntityIDs EntityId;
        public string Guid;
        public string GameObjectName;
        public int InteractionAmount;
        public EntityInteractionType InteractionType;
        public int TapAmount;
        public float DragTime;
    }
}
