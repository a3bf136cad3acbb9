namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// A node whose step keeps the game paused, so the step before it hands the pause on instead of
    /// unpausing.
    /// </summary>
    public interface IPauseableNode
    {
    }
}
