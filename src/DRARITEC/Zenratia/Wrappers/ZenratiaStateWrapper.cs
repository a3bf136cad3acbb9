using System.Collections.Generic;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.Quests;
using UnityDI;

namespace DRARITEC.Zenratia.Wrappers
{
    /// <summary>
    /// Reports the quests' start, save and finish points to the game's analytics; start and finish
    /// are sent once per quest.
    /// </summary>
    public class ZenratiaStateWrapper : IStateWrapper
    {
        [Dependency]
        public IStatisticsController StatisticsController { get; set; }

        public void OnInjected()
        {
        }

        public void ReportStartQuestState(QuestIDs questId)
        {
            StatisticsController.ReportEvent(new List<string> { "Quest", questId.ToString(), "Start" }, true);
        }

        public void ReportFinishQuestState(QuestIDs questId)
        {
            StatisticsController.ReportEvent(new List<string> { "Quest", questId.ToString(), "Finish" }, true);
        }

        public void ReportSaveQuestState(QuestIDs questId)
        {
            StatisticsController.ReportEvent(new List<string> { "Quest", questId.ToString(), "Save" }, false);
        }
    }
}
