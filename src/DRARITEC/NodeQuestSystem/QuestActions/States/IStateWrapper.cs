/*
 * Injected dependent that reports a quest's start, finish and save state by quest id.
 */
using DRARITEC.NodeQuestSystem.Quests;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.States
{
    public interface IStateWrapper : IDependent {
        void ReportStartQuestState(QuestIDs questId);
        void ReportFinishQuestState(QuestIDs questId);
        void ReportSaveQuestState(QuestIDs questId);
    }
}
