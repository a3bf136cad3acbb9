/*
 * Editor node for an analytics step. It passes through one QuestData input and one output, starts
 * with a SendStatisticsData commented "New Send Statistics", and has SendStatisticsAction as its
 * runtime counterpart.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Statistics;
using DRARITEC.NodeQuestSystem.QuestActions.Statistics;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Reports an analytics event.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Statistics/SendStatistics", typeof(QuestSystemCanvasType))]
    public class SendStatisticsNode : QuestNode<SendStatisticsData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns; it identifies the node kind.
        /// </summary>
        private string _id = "SendStatisticsNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Send Statistics";

        protected override void CreateQuestData()
        {
            QuestData = new SendStatisticsData { Comment = "New Send Statistics" };
        }

        /// <summary>
        /// Through IGetActionType, this pairs the node with SendStatisticsAction so the runtime can
        /// act on the step.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(SendStatisticsAction);
        }
    }
}
