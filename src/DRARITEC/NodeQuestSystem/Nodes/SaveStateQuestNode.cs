/*
 * Editor node that moves a quest to a chosen save stage, chained between one input knob and one
 * output knob. The quest id comes from the canvas, and the stage is picked from
 * QuestCanvas.SaveStages through a searchable popup. Refresh creates the popup state lazily and
 * reloads its options, and DrawQuestData calls Refresh on first draw. When the selection changes,
 * the matching QuestStageModel is found in the canvas's QuestModelKeeper and cached in _questStage
 * so its comment can be edited. GetActionType maps the node to SaveStateAction.
 */
using System;
using System.Linq;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.Unity;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    [Serializable]
    [Node(false, "Quest/States/SaveState", typeof(QuestSystemCanvasType))]
    public class SaveStateQuestNode : QuestNode<QuestStateData>, IGetActionType
    {
        private string _id = "SaveQuestNode";

        public override string GetID => _id;
        public override string Title => "Save Quest Stage";
        public override string Tooltip => "Изменит стадию квеста с указаным ID и сохранит все игровое состояние";
        public override string HelpUrl => "https://wiki.example/wiki/spaces/DTIGAMES/pages/444399689/Save+Quest+Stage";

        public override Vector2 DefaultSize => new Vector2(500, 200);
        public override bool AutoLayout => true;

        /// <summary>
        /// Null until the first Refresh runs.
        /// </summary>
        private PopupSearchState<QuestStages> _questStageSearchState = null;
        /// <summary>
        /// Cached stage model whose Comment this node edits. It is looked up again whenever the
        /// popup selection changes or the cache is still null.
        /// </summary>
        private QuestStageModel _questStage;

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            inputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            GUILayout.EndHorizontal();

            if (GUI.changed) NodeEditor.curNodeCanvas.OnNodeChange(this);

            DrawQuestData();

            GUILayout.EndVertical();
        }

        public override void Refresh()
        {
            base.Refresh();
            
            if (_questStageSearchState == null)
                _questStageSearchState = new PopupSearchState<QuestStages>();

            // Options are reassigned on every Refresh, so stages added to the canvas appear in the
            // popup.
            _questStageSearchState.DisplayedOptions = QuestCanvas.SaveStages;
            _questStageSearchState.UpdateState();
        }

        protected override void DrawQuestData()
        {
            // Lazy initialisation, so the popup state exists before PopupSearch uses it below.
            if(_questStageSearchState == null)
                Refresh();
            
            base.DrawQuestData();
            RTEditorGUI.Separator();

            if (QuestData == null)
                return;

            // The pattern match binds the canvas so QuestModelKeeper can be reached, while the
            // stage list still comes through QuestCanvas.
            if (NodeEditor.curNodeCanvas is QuestSystemCanvasType canvas)
            {
                QuestData.QuestId = canvas.QuestId;
                RTEditorGUI.Label(new GUIContent($"Quest ID: {QuestData.QuestId}"), null, GUILayout.Width(400));

                // With no save stages, no popup is drawn, QuestStage keeps its stored value and a
                // message is shown instead.
                if (QuestCanvas.SaveStages != null && QuestCanvas.SaveStages.Count > 0)
                {
                    QuestData.QuestStage = CustomControls.PopupSearch("Quest Stage: ", QuestData.QuestStage, _questStageSearchState);
                    // Example: switching the popup to another stage sets IsSelectedItemChanged, so
                    // the models are searched first by quest id and then by the new stage. If no
                    // quest model matches, _questStage keeps its previous value.
                    if (_questStageSearchState.IsSelectedItemChanged || _questStage == null)
                    {
                        var questModel = canvas.QuestModelKeeper.QuestModels.FirstOrDefault(x => x.QuestId == QuestData.QuestId);
                        if(questModel != null)
                            _questStage = questModel.QuestStages.FirstOrDefault(x => x.QuestStage == QuestData.QuestStage);
                    }

                    if (_questStage != null)
                    {
                        _questStage.Comment = RTEditorGUI.TextField(new GUIContent("Stage comment: "), _questStage.Comment);
                    }
                }
                else
                    RTEditorGUI.Label(new GUIContent($"Can\'t find stages for {QuestData.QuestId}"));
            }
        }

        protected override void CreateQuestData()
        {
            QuestData = new QuestStateData() {Comment = "New Start"};
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.red;
        }

        public Type GetActionType()
        {
            return typeof(SaveStateAction);
        }
    }
}
