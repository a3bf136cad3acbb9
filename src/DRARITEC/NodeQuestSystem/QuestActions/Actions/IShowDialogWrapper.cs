using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using QuestEditorExample.Data;
using QuestEditorExample.NodeEditor;
using UnityEngine;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions {
    /// <summary>
    /// Shows quest dialogs and raises DialogSeqEnds when a sequence finishes.
    /// </summary>
    public interface IShowDialogWrapper {
         //mass quest activation, when we do not need to specify who is the subject to talk
        void ShowDialogs(List<DialogData> dialogs, Quests.QuestIDs questIDs);

        //quest, when we need exact character to dialog with
        void ShowDialog(DialogData dialog, Quests.QuestIDs questIDs);
        
        //quest, when we need exact character and dialogKey to dialog with
        void ShowDialog(EntityIDs characterId, string localizationKey, Quests.QuestIDs questIDs, bool manualMode = false, bool isRepeatable = false);

        event Action DialogSeqEnds;
    }
}
