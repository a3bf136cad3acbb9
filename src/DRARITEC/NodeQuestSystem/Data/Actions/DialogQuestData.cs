using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// The dialogs one step shows, and whether the quest waits until they end.
    /// </summary>
    [Serializable]
    public class DialogQuestData : QuestData
    {
        public bool WaitForDialogEnd;
        public List<DialogData> Dialogs = new List<DialogData>();
    }
}
