/*
 * Editor node for a pause step in a quest graph. It chains through one QuestData input and one
 * output, starts with a PauseData commented "New Pause", and reports PauseAction as its runtime
 * action type.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes.Actions
{
    /// <summary>
    /// Pauses or resumes the game.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/Actions/Pause", typeof(QuestSystemCanvasType))]
    public class PauseNode : QuestNode<PauseData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this node class.
        /// </summary>
        private string _id = "PauseNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Pause";

        protected override void CreateQuestData()
        {
            QuestData = new PauseData { Comment = "New Pause" };
        }

        /// <summary>
        /// Through IGetActionType, this pairs the editor node with the runtime action that carries
        /// out the pause.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(PauseAction);
        }
    }
}
