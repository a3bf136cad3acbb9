using System;
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// The quest and the stage a state node moves it to.
    /// </summary>
    [Serializable]
    public class QuestStateData : QuestData
    {
        public QuestIDs QuestId;
        public QuestStages QuestStage = QuestStages.None;
    }
}
