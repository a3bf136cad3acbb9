/*
 * Editor node that ends a quest at its finish stage. It has only an input knob, so nothing can be
 * chained after it. On every draw it copies the quest id and finish stage from QuestCanvas into
 * its QuestStateData and shows them as read-only labels. Its stage comment field edits
 * QuestCanvas.FinishQuestStageModel rather than the node's own data. GetActionType maps the node
 * to FinishAction.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    [Serializable]
    [Node(false, "Quest/States/FinishQuest", typeof(QuestSystemCanvasType))]
    public class FinishQuestNode : QuestNode<QuestStateData>, IGetActionType
    {
        private string _id = "FinishQuestNode";

        public override string GetID => _id;

        public override string Title => "Finish Quest";
        public override string Tooltip => "Финиш квеста, изменит стадию квеста и сохранит игровое состояние. Можно использовать несколько таких нод в одном квесте";
        public override string HelpUrl => "https://wiki.example/wiki/spaces/DTIGAMES/pages/444399709/Finish+Quest";

        public override Vector2 DefaultSize => new Vector2(500, 200);

        public override bool AutoLayout => true;

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        public override void NodeGUI()
        {
            // The empty label reserves a layout row, and SetPosition anchors the input knob to
            // that row.
            RTEditorGUI.Label(new GUIContent(""));
        
            inputKnob.SetPosition();

            // Tells the canvas about the change when any GUI control changed during this pass.
            if (GUI.changed) NodeEditor.curNodeCanvas.OnNodeChange(this);
            
            DrawQuestData();
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            // The base call has already drawn the Comment field; with no data, nothing else is
            // drawn.
            if (QuestData == null)
                return;

            RTEditorGUI.Separator();
            
            if (NodeEditor.curNodeCanvas is QuestSystemCanvasType)
            {
                // Both values are overwritten from the canvas on every draw, so they cannot be
                // edited in this node.
                QuestData.QuestId = QuestCanvas.QuestId;
                QuestData.QuestStage = QuestCanvas.FinishQuestStage;
                
                RTEditorGUI.Label(new GUIContent($"Quest ID: {QuestData.QuestId}"), null, GUILayout.Width(400));
                RTEditorGUI.Label(new GUIContent($"Quest Stage: {QuestData.QuestStage}"), null, GUILayout.Width(400));
            
                // When the canvas has no finish stage model, no comment field is drawn.
                if(QuestCanvas.FinishQuestStageModel != null)
                    QuestCanvas.FinishQuestStageModel.Comment = RTEditorGUI.TextField(new GUIContent("Stage comment: "), QuestCanvas.FinishQuestStageModel.Comment);
            }
        }

        protected override void CreateQuestData()
        {
            QuestData = new QuestStateData() {Comment = "New Finish"};
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.red;
        }

        public Type GetActionType()
        {
            return typeof(FinishAction);
        }
    }
}
