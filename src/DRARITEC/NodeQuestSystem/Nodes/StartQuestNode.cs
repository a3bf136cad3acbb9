/*
 * Editor node for a quest's entry point. It has only an output knob and no input, so no other node
 * can lead into it. It starts with a StartQuestStateData commented "New Start Quest".
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Where a quest begins: it enters its start stage and saves; the runtime side is StartAction.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/States/StartQuest", typeof(QuestSystemCanvasType))]
    public class StartQuestNode : QuestNode<StartQuestStateData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this node class.
        /// </summary>
        private string _id = "StartQuestNode";

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Start Quest";

        protected override void CreateQuestData()
        {
            QuestData = new StartQuestStateData { Comment = "New Start Quest" };
        }

        /// <summary>
        /// Through IGetActionType, this names StartAction as the runtime action for the quest
        /// start.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(StartAction);
        }
    }
}
