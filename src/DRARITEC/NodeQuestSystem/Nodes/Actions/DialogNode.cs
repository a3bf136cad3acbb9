/*
 * Edits the dialogs of a quest "show dialog" step on the node canvas and ties the node to
 * DialogShowAction. Each dialog has a speaker entity, either manual text or a localization key, a
 * repeat flag and, when it is the only dialog, answer buttons. Refresh builds popup search states
 * in lists indexed like QuestData.Dialogs. NodeGUI draws the input knob, then DrawQuestData, then
 * either one default output knob or, when the first dialog has several buttons, one output knob
 * per button. Every add or delete of a dialog or button must change the ports, AdvancedKnobs and
 * the matching state lists together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Extensions;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Canvas.NodeTypes;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.AdditionalTypes;
using DRARITEC.NodeQuestSystem.Nodes.CommonTypes;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;
using Localization = UnityUi.Localization.Localization;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// The Node attribute lists the node under Quest/Actions/DialogShow for the quest canvas type,
    /// and GetActionType maps it to DialogShowAction.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Actions/DialogShow", typeof(QuestSystemCanvasType))]
    public class DialogNode : QuestNode<DialogQuestData>, IGetActionType, IPauseableNode
    {
        private string _id = "DialogNode";
        /// <summary>
        /// This list, _characterSearchState and _selectedLocalizationKey each hold one entry per
        /// dialog, at the same index as QuestData.Dialogs; every add and delete changes all three
        /// at once.
        /// </summary>
        private List<PopupSearchState<string>> _localizationSearchState;
        private List<PopupSearchState<EntityIDs>> _characterSearchState;
        private List<string> _selectedLocalizationKey;
        /// <summary>
        /// Button popup states are indexed by button number, not by dialog, because buttons are
        /// only edited while there is a single dialog.
        /// </summary>
        private List<PopupSearchState<string>> _localizationSearchStatesBtns;
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob InputKnob;
        /// <summary>
        /// Each entry pairs a dynamic output port with its label and remove-button state. Entry 0
        /// is the default output drawn in NodeGUI, and with several buttons entry i is the output
        /// of button i.
        /// </summary>
        public List<AdvancedKnob> AdvancedKnobs;
        /// <summary>
        /// This is the dialog currently being drawn. DrawDataFields and DrawDataButtons read it
        /// instead of taking an index, so they are only valid inside the loop in DrawQuestData.
        /// </summary>
        private int _indexDialog;
        
        public override string GetID => _id;
        public override string Title => "Show Dialog";
        public override string HelpUrl => "https://wiki.example/quests/dialog-node";

        public override string Tooltip =>
            "Показывает диалог с указаным текстом или по указаному локализационому ключу";

        protected override void CreateQuestData()
        {
            var data = new DialogQuestData()
            {
                Comment = "New show dialog"
            };
            QuestData = data;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.yellow;
        }

        /// <summary>
        /// Knobs are set up first, then the per-dialog lists are sized to QuestData.Dialogs, then
        /// each dialog's popup options are filled. Lists that already exist with entries are kept
        /// as they are, so their alignment depends on the add and delete paths.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            // RecreateConnections only runs while AdvancedKnobs is null; when it finds no saved
            // dynamic ports it returns false and one default output knob is created.
            if ((AdvancedKnobs == null) && !RecreateConnections())
            {
                AddKnods();
            }

            if (_characterSearchState == null || _characterSearchState.Count == 0)
            {
                _characterSearchState =
                    PopupSearchState<EntityIDs>.CreateList(QuestData.Dialogs.Count);
            }

            if (_localizationSearchState == null || _localizationSearchState.Count == 0)
            {
                _localizationSearchState =
                    PopupSearchState<string>.CreateList(QuestData.Dialogs.Count);
            }

            if (_selectedLocalizationKey == null)
            {
                // These are placeholder entries only; RefreshByIndex overwrites each one with the
                // dialog's stored key in the loop below.
                _selectedLocalizationKey = QuestData.Dialogs.Select(x => "").ToList();
            }

            if (_localizationSearchStatesBtns == null)
            {
                _localizationSearchStatesBtns = new List<PopupSearchState<string>>();
            }

            for (int i = 0; i < QuestData.Dialogs.Count; i++)
            {
                RefreshByIndex(i);
                RefreshLocalizataionBtns(i);
            }
        }

        /// <summary>
        /// Appends the default right-side output knob, which allows a single connection.
        /// </summary>
        private void AddKnods()
        {
            if (AdvancedKnobs == null)
            {
                AdvancedKnobs = new List<AdvancedKnob>();
            }

            AdvancedKnobs.Add(new AdvancedKnob
            {
                IsButtonPressed = false,
                Knob = CreateConnectionKnob(new ValueConnectionKnobAttribute("", Direction.Out, "QuestData",
                    ConnectionCount.Single, NodeSide.Right)) as ValueConnectionKnob,
                KnobLabel = ""
            });
        }

        /// <summary>
        /// Copies the dialog's saved localization key into its editing slot and gives the key popup
        /// the canvas-wide LocalizationKeys list.
        /// </summary>
        private void RefreshByIndex(int index)
        {
            _characterSearchState[index].UpdateState();
            _selectedLocalizationKey[index] = QuestData.Dialogs[index].LocalizationKey;
            _localizationSearchState[index].DisplayedOptions = QuestCanvas.LocalizationKeys;
            _localizationSearchState[index].UpdateState();
        }

        /// <summary>
        /// Ensures there is a button search state for each button of dialog ind, each offering the
        /// canvas localization keys.
        /// </summary>
        private void RefreshLocalizataionBtns(int ind)
        {
            for (int i = 0; i < QuestData.Dialogs[ind].Btns.Count; i++)
            {
                // An existing state is reused; a missing index gets a new state, which is appended
                // only when the list length equals i, so the list grows by at most one entry per
                // missing index in order.
                PopupSearchState<string> temp = _localizationSearchStatesBtns.Count > i
                    ? _localizationSearchStatesBtns[i]
                    : new PopupSearchState<string>();
                temp.UpdateState();
                temp.DisplayedOptions = QuestCanvas.LocalizationKeys;
                if (_localizationSearchStatesBtns.Count == i)
                {
                    _localizationSearchStatesBtns.Add(temp);
                }
            }
        }

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            InputKnob.SetPosition();

            GUILayout.EndHorizontal();

            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }

            DrawQuestData();


            // With more than one button on the first dialog, each button draws its own output knob
            // inside DrawDataButtons, so the default knob and the Add Dialog button are skipped;
            // the vertical group is closed before the early return.
            if (QuestData.Dialogs.Count > 0)
            {
                if (QuestData.Dialogs[0].Btns.Count > 1)
                {
                    GUILayout.EndVertical();
                    return;
                }
            }

            // With zero or one button, the default output knob at index 0 is the node's only exit,
            // and it is followed by the Add Dialog button.
            AdvancedKnobs[0].Knob.SetPosition();
            DrawButtonAddDialog();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// A Delete press removes the dialog while the loop is still running, so the removal and
        /// the step back of _indexDialog happen in place.
        /// </summary>
        protected override void DrawQuestData()
        {
            base.DrawQuestData();

            if (QuestData == null)
            {
                return;
            }

            // A null character state means Refresh has not run yet for this node.
            if (_characterSearchState == null)
            {
                Refresh();
            }

            QuestData.WaitForDialogEnd = RTEditorGUI.Toggle(QuestData.WaitForDialogEnd,
                new GUIContent("Wait for dialog end", "Если этот флаг равен true, то система не станет ждать конца диалога"));

            RTEditorGUI.Separator();
            for (_indexDialog = 0; _indexDialog < QuestData.Dialogs.Count; _indexDialog++)
            {
                DialogData dialog = QuestData.Dialogs[_indexDialog];
                DrawDataFields(dialog);

                if (GUILayout.Button("Delete"))
                {
                    if (QuestData.Dialogs.Contains(dialog))
                    {
                        // Deleting a dialog that has buttons drops every dynamic port and every
                        // button state, then restores one default output knob.
                        if (dialog.Btns.Count > 0)
                        {
                            dialog.Btns.Clear();
                            dynamicConnectionPorts.ToList().ForEach(DeleteConnectionPort);
                            _localizationSearchStatesBtns.Clear();
                            AdvancedKnobs.Clear();
                            AddKnods();
                        }

                        // All four lists lose the same index. With Dialogs [A, B, C] and
                        // _indexDialog 1, B is removed and the index drops to 0, so the loop's
                        // increment reaches C at its new index 1.
                        QuestData.Dialogs.RemoveAt(_indexDialog);
                        _characterSearchState.RemoveAt(_indexDialog);
                        _localizationSearchState.RemoveAt(_indexDialog);
                        _selectedLocalizationKey.RemoveAt(_indexDialog);
                        _indexDialog--;
                    }
                }
            }
            RTEditorGUI.Separator();
        }

        /// <summary>
        /// The new dialog gets matching entries in the three per-dialog lists before
        /// RefreshByIndex, which reads them at the last position.
        /// </summary>
        private void DrawButtonAddDialog()
        {
            if (GUILayout.Button("Add Dialog"))
            {
                if (QuestData.Dialogs == null)
                {
                    QuestData.Dialogs = new List<DialogData>();
                }

                QuestData.Dialogs.Add(new DialogData());
                _characterSearchState.Add(new PopupSearchState<EntityIDs>());
                _localizationSearchState.Add(new PopupSearchState<string>());
                _selectedLocalizationKey.Add("");

                RefreshByIndex(QuestData.Dialogs.Count-1);
            }
        }

        /// <summary>
        /// Draws one dialog at _indexDialog: the entity popup, the repeat flag, then either free
        /// text or a localization key. The buttons follow only when it is the sole dialog.
        /// </summary>
        private void DrawDataFields(DialogData dialog)
        {
            if (_characterSearchState[_indexDialog].DisplayedOptions.Count > 0)
            {
                dialog.EntityId = CustomControls.PopupSearch("EntityId", dialog.EntityId,
                    _characterSearchState[_indexDialog]);
            }
            else
            {
                RTEditorGUI.Label(new GUIContent("No entityId!"));
            }

            var isNewRepeatable =
                RTEditorGUI.Toggle(dialog.IsRepeatable, new GUIContent("Is Repeatable"));
            // Only the first other repeatable dialog found is cleared. Switching the flag on for
            // the second of three dialogs while the first has it leaves only the second set.
            if (isNewRepeatable && !dialog.IsRepeatable)
            {
                //Нельзя чтобы 2 диалога были бесконечными
                var foundRepeatableDialog = QuestData.Dialogs.FirstOrDefault(x => x.IsRepeatable && (x != dialog));
                if (foundRepeatableDialog != null)
                {
                    foundRepeatableDialog.IsRepeatable = false;
                }
            }

            dialog.IsRepeatable = isNewRepeatable;
            dialog.Manual =
                RTEditorGUI.Toggle(dialog.Manual,
                    new GUIContent("Set text manually", "Set on if you want write dialog by yourself"));
            if (dialog.Manual)
            {
                dialog.ManualText = RTEditorGUI.TextField(new GUIContent("Dialog"), dialog.ManualText);
            }
            else
            {
                // The popup edits the dialog's slot in _selectedLocalizationKey, which is then
                // copied to the dialog; the label below previews the localized text.
                _selectedLocalizationKey[_indexDialog] = CustomControls.PopupSearch("Localization keys",
                    _selectedLocalizationKey[_indexDialog], _localizationSearchState[_indexDialog]);
                dialog.LocalizationKey = _selectedLocalizationKey[_indexDialog];
                if (!string.IsNullOrEmpty(dialog.LocalizationKey))
                {
                    RTEditorGUI.Label(new GUIContent("Loc: " + Localization.Get(dialog.LocalizationKey)),
                        GUILayout.Width(400f));
                }
            }

            // Buttons are only offered while there is exactly one dialog, which matches NodeGUI
            // looking only at Dialogs[0] for several buttons.
            if (QuestData.Dialogs.Count > 1) return;
            DrawDataButtons(dialog);
        }

        /// <summary>
        /// Each Add Button press appends an output knob and pads Btns with empty keys until the
        /// counts match. The first press gives two knobs against no buttons, so two buttons appear
        /// at once, and the default knob becomes the output of button 1.
        /// </summary>
        private void DrawDataButtons(DialogData dialog)
        {
            if (GUILayout.Button("Add Button"))
            {
                AdvancedKnobs.Add(new AdvancedKnob
                {
                    IsButtonPressed = false,
                    Knob =
                        CreateConnectionKnob(new ValueConnectionKnobAttribute("", Direction.Out, "QuestData")) as
                            ValueConnectionKnob,
                    KnobLabel = ""
                });

                if ((AdvancedKnobs.Count > 1) && (AdvancedKnobs.Count != dialog.Btns.Count))
                {
                    while (dialog.Btns.Count != AdvancedKnobs.Count)
                    {
                        if (dialog.Btns.Count < AdvancedKnobs.Count)
                        {
                            dialog.Btns.Add(string.Empty);
                            // This is called once per added key, so the button search states grow
                            // along with Btns.
                            RefreshLocalizataionBtns(_indexDialog);
                        }
                    }
                }
            }

            // Button rows are only drawn from two buttons upward; RemoveInput clears the list
            // instead of leaving a single button.
            if (dialog.Btns.Count > 1)
            {
                for (int i = 0; i < dialog.Btns.Count; i++)
                {
                    AdvancedKnobs[i].KnobLabel = string.Format("Output {0}", i + 1);
                    GUILayout.BeginHorizontal();
                    RTEditorGUI.Label(new GUIContent(AdvancedKnobs[i].KnobLabel));
                    // The press is stored on the knob entry and acted on in the same GUI pass.
                    AdvancedKnobs[i].IsButtonPressed = GUILayout.Button("-", GUILayout.Width(20), GUILayout.Height(20));

                    if (AdvancedKnobs[i].IsButtonPressed)
                    {
                        RemoveInput(_indexDialog, i);
                        // Lists were just shortened, so iteration stops here, after the horizontal
                        // group opened above is closed.
                        GUILayout.EndHorizontal();
                        break;
                    }

                    GUILayout.EndHorizontal();

                    if (dialog.Btns.Count != 0)
                    {
                        PopupSearchState<string> temp = _localizationSearchStatesBtns[i];
                        // The popup works on an index into the options, found from the stored key,
                        // and the chosen index is turned back into a key from
                        // QuestCanvas.LocalizationKeys.
                        var ind = temp.DisplayedOptions.IndexOf(dialog.Btns[i]);
                        ind = CustomControls.PopupSearch("Button", ind, temp);
                        RTEditorGUI.Label(new GUIContent(Localization.Get(QuestCanvas.LocalizationKeys[ind])),
                            GUILayout.Width(300f));
                        dialog.Btns[i] = QuestCanvas.LocalizationKeys[ind];
                    }

                    // Positions this button's output knob beside its row.
                    if ((i < AdvancedKnobs.Count) && (AdvancedKnobs[i] != null))
                    {
                        if (AdvancedKnobs.Contains(AdvancedKnobs[i]))
                        {
                            AdvancedKnobs[i].Knob.SetPosition();
                        }
                    }
                }

                RTEditorGUI.Label(new GUIContent(""));
                // The Save selected flag is only shown while the dialog has several buttons.
                dialog.IsSave = RTEditorGUI.Toggle(dialog.IsSave, "Save selected");
            }
        }

        /// <summary>
        /// Removes the port, search state, knob entry and button key at the same position, so all
        /// four stay aligned. Removing one of three buttons leaves two. Removing one of two leaves
        /// one key, which is cleared, so the node returns to a single default output.
        /// </summary>
        private void RemoveInput(int indexDialog, int outputNumber)
        {
            if (AdvancedKnobs != null)
            {
                // The last knob is never removed, so the node always keeps an output.
                if (AdvancedKnobs.Count > 1)
                {
                    DeleteConnectionPort(AdvancedKnobs[outputNumber].Knob);
                    _localizationSearchStatesBtns.RemoveAt(outputNumber);
                    AdvancedKnobs.RemoveAt(outputNumber);
                    QuestData.Dialogs[indexDialog].Btns.RemoveAt(outputNumber);
                    if (QuestData.Dialogs[indexDialog].Btns.Count <= 1)
                    {
                        QuestData.Dialogs[indexDialog].Btns.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there are no dynamic ports, which tells Refresh to create a default
        /// knob. Otherwise it wraps each saved port, in port order, as a knob entry, and an
        /// existing AdvancedKnobs list is left untouched.
        /// </summary>
        private bool RecreateConnections()
        {
            if ((dynamicConnectionPorts == null) || (dynamicConnectionPorts.Count <= 0)) return false;
            //create if not created
            if (AdvancedKnobs != null) return true;
            AdvancedKnobs = new List<AdvancedKnob>();
            foreach (ConnectionPort port in dynamicConnectionPorts)
            {
                AdvancedKnobs.Add(new AdvancedKnob
                {
                    IsButtonPressed = false,
                    Knob = port as ValueConnectionKnob,
                    KnobLabel = ""
                });
            }

            return true;
        }

        public Type GetActionType() => typeof(DialogShowAction);
        public override Vector2 MinSize => new Vector2(300, 80);
        public override bool AutoLayout => true;
    }
}
