/*
 * An editor node under the debug menu that edits a DebugNodeData holding a free-text message and a
 * DebugType. NodeGUI places the input and output knobs, notifies the canvas when GUI input has
 * changed, and calls DrawQuestData, which draws a text area for the message and an enum popup for
 * the type. GetActionType maps the node to DebugAction.
 */
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Extensions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Unlike the other action nodes, this attribute names no canvas type.
    /// </summary>
    [Node(false, "Quest/Debug/DebugAction")]
    [System.Serializable]
    public class DebugNode: QuestNode<DebugNodeData>, IGetActionType
    {
        string _id = "DebugNode";
        public override string GetID => _id;
        public override string Title => "Debug Action";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left, 0f)] 
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right, 0f)] 
        public ValueConnectionKnob outputKnob;

        /// <summary>
        /// Initialized once, so the node always reports automatic layout.
        /// </summary>
        public override bool AutoLayout { get; } = true;
        public override string HelpUrl => "https://wiki.example/quests/pages/606175236/Debug+Action";
        public override string Tooltip => "Действие для отладки квеста";

        public override void NodeGUI()
        {
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            RTEditorGUI.Label(new GUIContent(""));
            outputKnob.SetPosition();
            RTEditorGUI.Label(new GUIContent(""));
            inputKnob.SetPosition();
            GUILayout.EndHorizontal();
            if (GUI.changed)
                NodeEditor.curNodeCanvas.OnNodeChange(this);
            
            DrawQuestData();
            
            GUILayout.EndVertical();
        }

        protected override void DrawQuestData()
        {
            base.DrawQuestData();
            if(QuestData == null) return;

            RTEditorGUI.Label(new GUIContent("Debug Message"));
            // A minimum height of 40 leaves room for messages that span several lines.
            QuestData.DebugMessage = RTEditorGUI.TextArea(QuestData.DebugMessage, null, GUILayout.MinHeight(40));
            QuestData.DebugType = (Extensions.DebugType) RTEditorGUI.EnumPopup("Debug type: ", QuestData.DebugType);
        }
        
        /// <summary>
        /// A new node starts with a default comment and otherwise default message and type.
        /// </summary>
        protected override void CreateQuestData()
        {
            DebugNodeData debugNodeData = new DebugNodeData()
            {
                Comment = "New Debug Action"
            };

            QuestData = debugNodeData;
        }
        
        protected override void SetNodeColor()
        {
            // Color32 takes its channels as bytes from 0 to 255, and an alpha of 0xff makes the
            // color fully opaque.
            this.backgroundColor = new Color32(0xFF, 0xA4, 0x20, 0xff);
        }

        public System.Type GetActionType()
        {
            return typeof(DebugAction);
        }
    }
}
