/*
 * An editor node with one input knob and two output knobs, labelled TRUE and FALSE, that edits a
 * ConditionDialogShowData. That data holds an OperationCondition and a list of dialog entries,
 * each with a dialog name taken from the canvas's localization keys and an integer index. For each
 * entry the node keeps a matching PopupSearchState in _dialogKey. Refresh builds that list, and
 * RefreshByIndex gives one state its options. The Add and Remove buttons in DrawQuestData always
 * change ChoiceDialog and _dialogKey together, so index i of one list belongs to index i of the
 * other.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    [Node(false, "Quest/Actions/ConditionDialogShow", new[] {typeof(Canvas.QuestSystemCanvasType)})]
    [System.Serializable]
    public class ConditionDialogShowNode : QuestNode<ConditionDialogShowData>, IGetActionType
    {
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left, 0f)] 
        public ValueConnectionKnob InputKnob;

        [ValueConnectionKnob("Output 1", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right, 0f)] 
        public ValueConnectionKnob OutputKnob1;

        [ValueConnectionKnob("Output 2", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right, 0f)] 
        public ValueConnectionKnob OutputKnob2;

        private string _id = "ConditionDialogNode";

        public override string GetID => _id;
        public override string Title => "Condition Dialog Node";
        public override string HelpUrl => "";
        public override string Tooltip => "";
        public override Vector2 MinSize => new Vector2(230, 80);
        public override bool AutoLayout => true;

        // Parallel to QuestData.ChoiceDialog: the search state at index i drives the name popup of
        // dialog entry i.
        private List<PopupSearchState<string>> _dialogKey; 
        protected override void CreateQuestData()
        {
            var questData = new ConditionDialogShowData()
            {
                Comment = "New condition dialog node"
            };

            QuestData = questData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = new Color(1, 0.5f, 0.2f);
        }

        public override void Refresh()
        {
            base.Refresh();
            // The list is rebuilt only when it is null or empty, sized to the current entry count,
            // so three stored entries produce three states.
            if (_dialogKey == null || _dialogKey.Count == 0)
                _dialogKey = PopupSearchState<string>.CreateList(QuestData.ChoiceDialog.Count);

            for (int i = 0; i < QuestData.ChoiceDialog.Count; i++)
            {
                RefreshByIndex(i);
            }
        }

        void RefreshByIndex(int index)
        {
            // Each popup offers the canvas's LocalizationKeys as its options.
            _dialogKey[index].DisplayedOptions = QuestCanvas.LocalizationKeys;
            _dialogKey[index].UpdateState();
        }

        public override void NodeGUI()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("");
            InputKnob.SetPosition();
            GUILayout.BeginVertical();
            // Right alignment places the TRUE and FALSE labels next to the knobs on the right
            // side; the first output follows the TRUE label, so it is the TRUE branch.
            GUIStyle style = new GUIStyle
            {
                alignment = TextAnchor.MiddleRight
            };

            GUILayout.Label("TRUE", style);
            OutputKnob1.SetPosition();
            // The gap keeps the two output knobs apart vertically.
            RTEditorGUI.Space(10);
            GUILayout.Label("FALSE", style);
            OutputKnob2.SetPosition();
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            
            if (GUI.changed)
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            
            DrawQuestData();
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            if(QuestData == null) return;
            // Builds the search states when drawing happens before any Refresh.
            if (_dialogKey == null) Refresh();

            QuestData.Condition =
                (OperationCondition)RTEditorGUI.EnumPopup(new GUIContent("Condition", "Логика объединения выбора диалогов"),
                    QuestData.Condition);
            RTEditorGUI.Space();
            for (int i = 0; i < QuestData.ChoiceDialog.Count; i++)
            {
                QuestData.ChoiceDialog[i].Name =
                    CustomControls.PopupSearch("Dialog name", QuestData.ChoiceDialog[i].Name, _dialogKey[i]);
                
                // Per its tooltip, the index is the dialog option that must count as TRUE.
                QuestData.ChoiceDialog[i].Index = RTEditorGUI.IntField(
                    new GUIContent("Selected", "Какой вариант должен соответствовать TRUE"),
                    QuestData.ChoiceDialog[i].Index);

                if (GUILayout.Button("Remove dialog"))
                {
                    // Removing at the same index in both lists keeps them aligned, and the break
                    // stops the loop because the list just shrank; the remaining entries are drawn
                    // on the next GUI pass.
                    QuestData.ChoiceDialog.RemoveAt(i);
                    _dialogKey.RemoveAt(i);
                    // Only the last remaining state is refreshed, and only when at least one state
                    // is left.
                    if(_dialogKey.Count > 0)
                        RefreshByIndex(_dialogKey.Count-1);
                    break;
                }
                
                RTEditorGUI.Separator();
            }

            if (GUILayout.Button("Add dialog"))
            {
                // Adds an empty entry together with a new search state, then gives that state the
                // localization key options.
                QuestData.ChoiceDialog.Add(new ConditionDialogData());
                _dialogKey.Add(new PopupSearchState<string>());
                RefreshByIndex(_dialogKey.Count-1);
            }
        }

        public System.Type GetActionType()
        {
            return typeof(QuestActions.Actions.ConditionDialogShowAction);
        }
    }
}
