using System;
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// Answers to earlier dialogs, combined by Condition into one branch.
    /// </summary>
    [Serializable]
    public class ConditionDialogShowData : QuestData
    {
        public OperationCondition Condition;
        public List<ConditionDialogData> ChoiceDialog = new List<ConditionDialogData>();
    }
}
