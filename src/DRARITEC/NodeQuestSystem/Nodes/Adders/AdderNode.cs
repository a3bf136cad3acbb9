/*
 * Defines a quest-graph editor node with two inputs and one output, holding AdderData and mapped
 * to AdderAction at run time. NodeGUI lays the inputs out in a left column and the output in a
 * right column. It then reports control edits through OnNodeChange and draws the shared quest data
 * fields.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Adders;
using DRARITEC.NodeQuestSystem.QuestActions.Adders;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Adders
{
    [Serializable]
    [Node(false, "Quest/Adders/Adder", new Type[] { typeof(QuestSystemCanvasType) })]
    public class AdderNode : QuestNode<AdderData>, IGetActionType
    {
        private string _id = "AdderNode";

        // Each of the two inputs takes a single connection, so this node joins at most two
        // incoming lines. AdvancedAdderNode takes a variable number.
        [ValueConnectionKnob("Input 1", Direction.In, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob inputKnob1;
        [ValueConnectionKnob("Input 2", Direction.In, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob inputKnob2;
        [ValueConnectionKnob("Output", Direction.Out, "QuestData", ConnectionCount.Single)]
        public ValueConnectionKnob outputKnob;
        public override string GetID => _id;

        public override string Title => "Adder";
        public override string Tooltip => "Простой сумматор. Имеет два входа, по сигналу на любом из входов передает выполнение далее на один выход.";
        public override string HelpUrl => "https://wiki.example/pages/444563517/Adder";
        // Turned on for both adders, so a quest line may loop back into one of this node's inputs.
        public override bool AllowRecursion => true;
        public override bool AutoLayout => true;

        // Unlike the single-input nodes, NodeGUI opens no vertical group around the whole body, so
        // DrawQuestData lands below the horizontal knob row.
        public override void NodeGUI()
        {
            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();
            RTEditorGUI.Label(new GUIContent("Input 1"));
            inputKnob1.SetPosition();
            RTEditorGUI.Label(new GUIContent("Input 2"));
            inputKnob2.SetPosition();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
            if (GUI.changed)
            {
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            }

            DrawQuestData();
        }

        protected override void CreateQuestData()
        {
            AdderData newData = new AdderData
            {
                Comment = "New Adder",
            };
            QuestData = newData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.green;
        }

        public Type GetActionType()
        {
            return typeof(AdderAction);
        }
    }
}
