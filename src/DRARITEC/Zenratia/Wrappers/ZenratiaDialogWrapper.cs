/*
 * Queues quest dialogs and plays them one at a time through the DialogView found in the scene,
 * each dialog's end event starting the next, so a whole batch runs without the caller waiting.
 * ShowDialogs and both ShowDialog overloads only enqueue, and they start playback only when no
 * dialog is current. OnDialogEnd and ShowNextDialog then drain the queue and raise DialogSeqEnds
 * once it is empty. The answers that OnDialogEnd saves by key are the only data ChoiceDialog reads
 * to test a condition. Clear empties the queue and hides the view without raising DialogSeqEnds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia.UI.Dialog;
using Object = UnityEngine.Object;

namespace DRARITEC.Zenratia.Wrappers
{
    /// <summary>
    /// Shows the quests' dialogs one after another in the scene's dialog view. The answer chosen is
    /// kept in the dialog's SelectDialog and, for a dialog that saves it, remembered by its key for
    /// later condition dialogs.
    /// </summary>
    public class ZenratiaDialogWrapper : IShowDialogWrapper, IConditionDialogShowWrapper, IZenratiaDialogWrapper
    {
        /// <summary>
        /// Dialogs waiting behind the current one, in the order they were enqueued.
        /// </summary>
        private readonly Queue<DialogData> _dialogs = new Queue<DialogData>();
        /// <summary>
        /// Saved answer index per dialog LocalizationKey; it lives as long as this wrapper and
        /// Clear does not empty it.
        /// </summary>
        private readonly Dictionary<string, int> _savedAnswers = new Dictionary<string, int>();
        private DialogData _currentDialog;
        private DialogView _dialogView;

        public event Action DialogSeqEnds;

        public void ShowDialogs(List<DialogData> dialogs, QuestIDs questIDs)
        {
            foreach (var dialog in dialogs)
            {
                _dialogs.Enqueue(dialog);
            }

            // A dialog already on screen reaches the new ones through OnDialogEnd, so starting
            // here as well would replace it with the next queued dialog.
            if (_currentDialog == null)
            {
                ShowNextDialog();
            }
        }

        public void ShowDialog(DialogData dialog, QuestIDs questIDs)
        {
            ShowDialogs(new List<DialogData> { dialog }, questIDs);
        }

        public void ShowDialog(EntityIDs characterId, string localizationKey, QuestIDs questIDs, bool manualMode = false, bool isRepeatable = false)
        {
            var dialog = new DialogData { EntityId = characterId, Manual = manualMode, IsRepeatable = isRepeatable };
            // In manual mode the string is shown as the text itself rather than looked up as a
            // localization key.
            if (manualMode)
            {
                dialog.ManualText = localizationKey;
            }
            else
            {
                dialog.LocalizationKey = localizationKey;
            }
            ShowDialog(dialog, questIDs);
        }

        public bool ChoiceDialog(ConditionDialogShowData data)
        {
            // A choice counts only if its name was saved and the saved index equals its own; a
            // name never saved fails the test.
            Func<ConditionDialogData, bool> isChosen = choice => _savedAnswers.TryGetValue(choice.Name, out var answer) && answer == choice.Index;
            // With an empty choice list, And gives true and Or gives false, as All and Any do.
            return data.Condition == OperationCondition.And ? data.ChoiceDialog.All(isChosen) : data.ChoiceDialog.Any(isChosen);
        }

        public void Clear()
        {
            _dialogs.Clear();
            _currentDialog = null;
            if (_dialogView != null)
            {
                // Detached so that a later DialogEnd from this view does not run OnDialogEnd and
                // start dialogs after the wrapper was cleared.
                _dialogView.DialogEnd -= OnDialogEnd;
                _dialogView.HideDialog();
            }
        }

        private void ShowNextDialog()
        {
            if (_dialogs.Count == 0)
            {
                _currentDialog = null;
                DialogSeqEnds?.Invoke();
                return;
            }

            _currentDialog = _dialogs.Dequeue();
            _dialogView = Object.FindObjectOfType<DialogView>();
            // Removing before adding leaves exactly one subscription even when the same view is
            // found again for each dialog, so each end is handled once.
            _dialogView.DialogEnd -= OnDialogEnd;
            _dialogView.DialogEnd += OnDialogEnd;
            _dialogView.ShowDialog(false, _currentDialog);
        }

        private void OnDialogEnd(string clickedButtonIndex)
        {
            if (!string.IsNullOrEmpty(clickedButtonIndex))
            {
                // The button index arrives as text, so "2" sets SelectDialog to 2; an empty string
                // keeps the earlier selection and saves nothing.
                _currentDialog.SelectDialog = int.Parse(clickedButtonIndex);
                if (_currentDialog.IsSave)
                {
                    // A later saved dialog with the same key overwrites this answer.
                    _savedAnswers[_currentDialog.LocalizationKey] = _currentDialog.SelectDialog;
                }
            }
            ShowNextDialog();
        }
    }
}
