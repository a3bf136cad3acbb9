/*
 * An editor node that edits a DelayQuestData holding a delay in seconds, with one input knob and
 * one output knob. NodeGUI lays out the knobs, notifies the canvas of GUI changes, and then draws
 * the delay field through DrawQuestData. GetActionType ties the node to DelayAction; the node and
 * field tooltips state that the delay ignores timescale.
 */
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Extensions;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    [Node(false, "Quest/Actions/Delay", new[] {typeof(Canvas.QuestSystemCanvasType)})]
    [System.Serializable]
    public class DelayNode : QuestNode<DelayQuestData>, IGetActionType
    {
        string _id = "Delay";
        public override string GetID => _id;

        public override string Title => "Delay Action";
        public override string Tooltip => "Ждет указаное количество секунд, игнорируя timescale";
        public override string HelpUrl => "https://wiki.example/quests/pages/444465214/Delay";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left, 0f)] 
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right, 0f)] 
        public ValueConnectionKnob outputKnob;

        public override bool AutoLayout => true;

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            inputKnob.SetPosition();
            GUILayout.EndHorizontal();
            // Reports changes from the controls drawn so far to the canvas that is currently open.
            if (GUI.changed)
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            
            DrawQuestData();
            
            GUILayout.EndVertical();
        }

        protected override void CreateQuestData()
        {
            var delayEffectData = new DelayQuestData()
            {
                Comment = "New delay"
            };

            QuestData = delayEffectData;
        }

        protected override void SetNodeColor()
        {
            backgroundColor = Color.white;
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            if (QuestData == null) return;
            // The value entered is stored as it is, because the field applies no clamp or minimum
            // here.
            QuestData.Delay = RTEditorGUI.FloatField(
                new GUIContent("Delay: ", "Delay always ignore timescale"), 
                QuestData.Delay);
        }

        // Tells the quest system which action type receives this node's delay data.
        public System.Type GetActionType()
        {
            return typeof(QuestActions.Actions.DelayAction);
        }
    }
}
