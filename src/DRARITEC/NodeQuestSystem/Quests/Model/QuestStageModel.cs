using System;

namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    /// <summary>
    /// One stage of a quest with the designer's comment on it.
    /// </summary>
    [Serializable]
    public class QuestStageModel
    {
        public QuestStages QuestStage;
        public string Comment;
    }
}
