/*
 * Two logical combinators, And and Or, with fixed values 0 and 1.
 */
namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    public enum OperationCondition
    {
        And = 0,
        Or = 1
    }
}
