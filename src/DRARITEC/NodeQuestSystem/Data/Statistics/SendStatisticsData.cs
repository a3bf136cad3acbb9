using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.Statistics
{
    /// <summary>
    /// The keys of one analytics event; SendOnce reports it a single time.
    /// </summary>
    [Serializable]
    public class SendStatisticsData : QuestData
    {
        public List<string> EventKeys = new List<string>();
        public bool SendOnce;
    }
}
