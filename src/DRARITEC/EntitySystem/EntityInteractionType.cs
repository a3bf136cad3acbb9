/*
 * Ways a player can interact with an entity; EntityInteractedCondition.InteractionType selects one
 * of them.
 */
namespace DRARITEC.EntitySystem
{
    public enum EntityInteractionType
    {
        Tap,
        Taps,
        DragNonform
    }
}
