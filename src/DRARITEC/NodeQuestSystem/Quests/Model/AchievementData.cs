using System;

namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    /// <summary>
    /// How many times the achievement step of a quest has been reached.
    /// </summary>
    [Serializable]
    public class AchievementData
    {
        public QuestIDs QuestId;
        public int Count;
    }
}
