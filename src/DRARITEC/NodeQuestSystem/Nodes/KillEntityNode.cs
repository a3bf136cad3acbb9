/*
 * Editor node for a kill step. It has one QuestData input knob and one output knob, starts with a
 * KillEntityQuestData commented "New Kill Entity", and maps to KillEntityAction at runtime. Unlike
 * most sibling nodes, its knob fields are capitalised.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Kills entities on the location by GUID, all of an id, or an amount of an id.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/EntitySystem/KillEntity", typeof(QuestSystemCanvasType))]
    public class KillEntityNode : QuestNode<KillEntityQuestData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this node class.
        /// </summary>
        private string _id = "KillEntityNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob InputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob OutputKnob;

        public override string GetID => _id;

        public override string Title => "Kill Entity";

        protected override void CreateQuestData()
        {
            QuestData = new KillEntityQuestData { Comment = "New Kill Entity" };
        }

        /// <summary>
        /// Through IGetActionType, this names KillEntityAction as the runtime action built for this
        /// node.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(KillEntityAction);
        }
    }
}
