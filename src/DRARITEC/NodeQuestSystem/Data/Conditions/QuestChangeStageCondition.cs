using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.NodeQuestSystem.Data.Conditions
{
    /// <summary>
    /// Met when the quest moves to QuestStage, or at once with IsAlreadyInStage when it is there
    /// already.
    /// </summary>
    public class QuestChangeStageCondition : Condition
    {
        public QuestIDs QuestId;
        public bool IsAlreadyInStage;
        public QuestStages QuestStage = QuestStages.None;
    }
}
