using System;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// How many times the achievement step must be reached before the quest goes on.
    /// </summary>
    [Serializable]
    public class AchievementQuestData : QuestData
    {
        public int Count;
    }
}
