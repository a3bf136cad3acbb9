/*
 * Editor node for an unlock step. It has one QuestData input and one output, so it sits inside a
 * chain of steps. It creates an UnlockQuestData commented "New Unlock Entity", and its runtime
 * action is UnlockEntityAction.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Unlocks an entity for the player.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Actions/UnlockEntity", typeof(QuestSystemCanvasType))]
    public class UnlockEntityNode : QuestNode<UnlockQuestData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this kind of node.
        /// </summary>
        private string _id = "UnlockEntityNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Unlock Entity";

        protected override void CreateQuestData()
        {
            QuestData = new UnlockQuestData { Comment = "New Unlock Entity" };
        }

        /// <summary>
        /// Through IGetActionType, this names UnlockEntityAction as the runtime action for this
        /// node.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(UnlockEntityAction);
        }
    }
}
