using System;

namespace DRARITEC.NodeQuestSystem.Quests.Model
{
    /// <summary>
    /// The saved record of one quest: its id, state and the stage it resumes at. Equal when all three
    /// are.
    /// </summary>
    [Serializable]
    public class QuestData : IEquatable<QuestData>
    {
        public QuestIDs QuestId;
        public QuestState QuestState;
        public QuestStages QuestStage = QuestStages.None;

        public bool Equals(QuestData other)
        {
            return other != null && QuestId == other.QuestId && QuestState == other.QuestState && QuestStage == other.QuestStage;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as QuestData);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(QuestId, QuestState, QuestStage);
        }
    }
}
