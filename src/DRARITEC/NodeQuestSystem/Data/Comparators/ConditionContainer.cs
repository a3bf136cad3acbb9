using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data.Conditions;

namespace DRARITEC.NodeQuestSystem.Data.Comparators
{
    /// <summary>
    /// Conditions that must all be met; ContainerCount is the index of the comparator's output port
    /// the quest takes then.
    /// </summary>
    [Serializable]
    public class ConditionContainer
    {
        public int ContainerCount;
        public List<Condition> Conditions = new List<Condition>();
    }
}
