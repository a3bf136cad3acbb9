using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    /// <summary>
    /// The description of one quest: its name, type, comment and stages.
    /// </summary>
    [Serializable]
    public class QuestModel
    {
        public QuestIDs QuestId;
        public string QuestName;
        public QuestTypes QuestType;
        public string Comment;
        public List<QuestStageModel> QuestStages = new List<QuestStageModel>();
    }
}
