/*
 * One window id and its action, an entry of WindowActionsData's per-window list.
 */
using System;
using DRARITEC.UI;

namespace DRARITEC.NodeQuestSystem.Data.UI
{
    [Serializable]
    public class WindowIdActionPair
    {
        public WindowId WindowId;
        public WindowAction WindowAction;
    }
}
