/*
 * Generic base for quest editor nodes that carry a QuestData payload of type T. OnCreate sets the
 * node colour, then calls CreateQuestData only when no data exists yet, so existing data is not
 * replaced. Subclasses override CreateQuestData, SetNodeColor and DrawQuestData, and BaseQuestData
 * exposes the payload as plain QuestData.
 */
using System;
using DRARITEC.Core;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    [Serializable]
    [Node(true, "Quest/QuestNode")]
    public class QuestNode<T> : BaseQuestNode where T : QuestData
    {
        public const string ID = "QuestNode";

        public override string Title => "Base Quest Node";

        public override Vector2 MinSize => new Vector2(200, 80);

        public override string GetID => ID;

        protected GUIStyle DefaultStyle;
        
        #region quest_stuff

        public T QuestData;

        #endregion
        
        /// <summary>
        /// Calculate returns true for every quest node, so these nodes compute no values in the
        /// graph pass.
        /// </summary>
        public override bool Calculate() => true;

        public override QuestData BaseQuestData => QuestData;

        protected override void OnCreate()
        {
            base.OnCreate();
            SetNodeColor();

            if (QuestData == null)
                CreateQuestData();
        }

        protected virtual void CreateQuestData()
        {
        }
        
        protected virtual void DrawQuestData()
        {
            if (QuestData != null)
            {
                GUILayout.BeginVertical();
                RTEditorGUI.Label(new GUIContent("Comment:"));
                QuestData.Comment = RTEditorGUI.TextArea(QuestData.Comment, null, GUILayout.MinHeight(40));
                GUILayout.EndVertical();
            }
        }

        protected virtual void SetNodeColor()
        {
        }

        /// <summary>
        /// Returns the body of the knob's first connection, or null when the knob is unconnected or
        /// that body is not a Node.
        /// </summary>
        public Node GetConnectedNode(ValueConnectionKnob knob)
        {
            if (!knob.connected())
                return null;

            return knob.connection(0).body as Node;
        }

        public override void CopyParams(Node node)
        {
            base.CopyParams(node);
            // The source node must be a QuestNode<T> with non-null QuestData, because both the
            // cast and Clone depend on it. Cloning gives the copy its own data instead of sharing
            // the source's.
            QuestData = (T)((QuestNode<T>) node).QuestData.Clone();
        }
    }
}
