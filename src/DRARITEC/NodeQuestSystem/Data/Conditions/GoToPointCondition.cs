using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the character reaches the waypoint's anchor, or any point it was sent to with
    /// UseWorldPosition.
    /// </summary>
    public class GoToPointCondition : Condition
    {
        public EntityIDs Waypoint;
        public int WaypointNumber;
        public bool UsePlayerCurrentCharacter;
        public EntityIDs Character;
        public bool UseWorldPosition;
    }
}
