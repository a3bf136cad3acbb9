using System;
using System.Collections.Generic;
using DRARITEC.UI;

namespace DRARITEC.NodeQuestSystem.Data.UI
{
    /// <summary>
    /// One action for all windows, or an action per window id.
    /// </summary>
    [Serializable]
    public class WindowActionsData : QuestData
    {
        public bool IsAllWindows;
        public WindowAction AllWindowsAction;
        public List<WindowIdActionPair> WindowIdActionPairs = new List<WindowIdActionPair>();
    }
}
