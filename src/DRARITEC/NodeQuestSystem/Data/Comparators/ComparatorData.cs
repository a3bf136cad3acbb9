using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.NodeQuestSystem.Data.Comparators
{
    /// <summary>
    /// The containers a comparator waits on, and the stage a met storable condition saves the quest
    /// in.
    /// </summary>
    [Serializable]
    public class ComparatorData : QuestData
    {
        public List<ConditionContainer> ConditionContainers = new List<ConditionContainer>();
        public QuestIDs QuestId;
        public QuestStages QuestStage = QuestStages.None;

        public bool HasStorableData
        {
            get { return ConditionContainers.Any(c => c.Conditions.Any(x => x.IsStorable)); }
        }
    }
}
