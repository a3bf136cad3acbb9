/*
 * Three integer comparison modes: bigger, less and equal.
 */
namespace DRARITEC.NodeQuestSystem.Nodes.AdditionalTypes
{
    public enum CompareIntType
    {
        Bigger,
        Less,
        Equal
    }
}
