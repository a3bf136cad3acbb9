using DRARITEC.UI;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the window does WindowActionState.
    /// </summary>
    public class WaitForWindowCondition : Condition
    {
        public WindowId WindowId;
        public WindowAction WindowActionState;
    }
}
