/*
 * Editor node for a reward step. It is linked in line through a single QuestData input knob and a
 * single output knob, and begins with a RewardQuestData commented "New Reward". Its runtime
 * counterpart is RewardAction.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Gives the quest's currency reward and present.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Actions/Reward", typeof(QuestSystemCanvasType))]
    public class RewardNode : QuestNode<RewardQuestData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns; this string identifies the node kind, not a single node
        /// instance.
        /// </summary>
        private string _id = "RewardNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Reward";

        protected override void CreateQuestData()
        {
            QuestData = new RewardQuestData { Comment = "New Reward" };
        }

        /// <summary>
        /// Through IGetActionType, this names RewardAction as the runtime action for this node.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(RewardAction);
        }
    }
}
