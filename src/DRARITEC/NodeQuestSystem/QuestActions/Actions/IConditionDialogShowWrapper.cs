/*
 * Shows a choice dialog described by the given data and returns a boolean result.
 */
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Data.Actions;
using QuestEditorExample.Data;
using QuestEditorExample.NodeEditor;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public interface IConditionDialogShowWrapper
    {
        bool ChoiceDialog(ConditionDialogShowData data);
    }
}
