/*
 * Defines a quest-graph editor node with one input knob, one output knob and plain QuestData,
 * mapped to SimpleAction at run time. NodeGUI places the knobs, reports control edits through
 * OnNodeChange, then draws the shared quest data fields. CreateQuestData supplies a default
 * comment.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Its Node attribute gives no canvas type list, unlike the other nodes here, which name
    /// QuestSystemCanvasType.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Actions/SimpleAction")]
    public class ActionNode : QuestNode<QuestData>, IGetActionType
    {
        private string _id = "SimpleActionNode";
        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob inputKnob;
        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Simple Action";

        public override bool AutoLayout => true;

        public override string HelpUrl => "https://wiki.example/pages/444465196/Simple+Action";

        public override string Tooltip => "Действие которое ничего не делает, используется для отладки или как заглушка";

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            inputKnob.SetPosition();
            GUILayout.EndHorizontal();
            // This check runs before DrawQuestData, so edits made in the data fields below are not
            // reported by this call.
            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }
            DrawQuestData();
            GUILayout.EndVertical();
        }

        protected override void CreateQuestData()
        {
            QuestData newData = new QuestData
            {
                Comment = "New Simple Action",
            };
            QuestData = newData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        /// <summary>
        /// Lets the code that builds the runtime graph map this node to SimpleAction.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(SimpleAction);
        }
    }
}
