using System;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// Whether the game is to be paused or resumed.
    /// </summary>
    [Serializable]
    public class PauseData : QuestData
    {
        public bool IsPause;
    }
}
