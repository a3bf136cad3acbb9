using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Quests;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// The order in which the levels' quests are played, loaded from Resources/Config/QuestsRunOrder. A
    /// new game starts at the first; the last is followed by itself.
    /// </summary>
    public class QuestsRunOrderConfig : ScriptableObject
    {
        public List<QuestRunOptions> Options = new List<QuestRunOptions>();

        public QuestRunOptions GetNextQuestOptions(QuestIDs questId)
        {
            return Options[Mathf.Min(Options.FindIndex(x => x.QuestId == questId) + 1, Options.Count - 1)];
        }

        /// <summary>
        /// True when the current quest comes after questToCheck in the run order.
        /// </summary>
        public bool IsQuestPassed(QuestIDs questToCheck, QuestIDs currentQuest)
        {
            return Options.FindIndex(x => x.QuestId == currentQuest) > Options.FindIndex(x => x.QuestId == questToCheck);
        }
    }
}
