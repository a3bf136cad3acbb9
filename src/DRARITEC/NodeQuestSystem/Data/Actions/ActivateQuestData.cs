using System;
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// The quest to start and, with SelectStage, the stage to start it at.
    /// </summary>
    [Serializable]
    public class ActivateQuestData : QuestData
    {
        public QuestIDs QuestToActivate;
        public bool SelectStage;
        public QuestStages QuestStage = QuestStages.None;
    }
}
