/*
 * Quest lifecycle values: not started, in progress and finished.
 */
namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    public enum QuestState
    {
        NotStarted,
        InProgress,
        Finished
    }
}
