using System;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// A dialog by its localization key and the answer index that counts as true.
    /// </summary>
    [Serializable]
    public class ConditionDialogData
    {
        public string Name;
        public int Index;
    }
}
