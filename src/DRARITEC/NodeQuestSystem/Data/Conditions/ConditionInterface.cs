/*
 * Conditions that expose a settable storable flag or a settable flagged flag.
 */
namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    public interface IStorableCondition {
        bool IsStorable { get; set; }
    }

    public interface IFlaggedCondition {
        bool IsFlagged { get; set; }
    }
}
