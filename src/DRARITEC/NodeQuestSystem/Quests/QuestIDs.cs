namespace DRARITEC.NodeQuestSystem.Quests
{
    /// <summary>
    /// Ids of the quest canvases under Resources/Quests; None means no quest.
    /// </summary>
    public enum QuestIDs
    {
        None,
        QUEST1,
        QUEST2,
        QUEST3,
        QUEST4,
        QUEST23,
        QUEST62,
        QUEST5
    }
}
