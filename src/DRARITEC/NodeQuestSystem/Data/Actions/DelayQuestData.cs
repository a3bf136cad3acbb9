/*
 * A quest step's Delay value, copied along with the rest by QuestData.Clone.
 */
using System;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    [Serializable]
    public class DelayQuestData : QuestData
    {
        public float Delay;
    }
}
