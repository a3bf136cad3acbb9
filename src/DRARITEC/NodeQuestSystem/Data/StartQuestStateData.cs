using System;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// The quest and the stage it enters when it starts.
    /// </summary>
    [Serializable]
    public class StartQuestStateData : QuestStateData
    {
    }
}
