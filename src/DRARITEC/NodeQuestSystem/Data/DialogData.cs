using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// One dialog line: who speaks, its text (a localization key or manual text) and the answer
    /// buttons; SelectDialog holds the index of the answer chosen.
    /// </summary>
    [Serializable]
    public class DialogData
    {
        public EntityIDs EntityId;
        public bool IsRepeatable;
        public bool Manual;
        public string ManualText;
        public string LocalizationKey;
        public List<string> Btns = new List<string>();
        public bool IsSave;
        public int SelectDialog;
    }
}
