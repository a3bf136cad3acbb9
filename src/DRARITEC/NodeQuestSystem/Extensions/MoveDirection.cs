/*
 * Two move directions, up and down.
 */
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Extensions
{
    public enum MoveDirection
    {
        Up,
        Down
    }
}
