/*
 * Pair storable or flagged condition data with a method that draws that part of the view.
 */
using DRARITEC.NodeQuestSystem.Data.Conditions;

namespace DRARITEC.NodeQuestSystem.Nodes.Conditions
{
    public interface IStorableConditionView
    {
        IStorableCondition StorableCondition { get; }
        void DrawStorablePart();
    }
    
    public interface IFlaggedConditionView
    {
        IFlaggedCondition FlaggedCondition { get; }
        void DrawFlaggedPart();
    }
}
