/*
 * Editor node for window handling. It has one QuestData input and one output, starts with a
 * WindowActionsData commented "New Window Actions", and maps to WindowActQuestAction at runtime.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.UI;
using DRARITEC.NodeQuestSystem.QuestActions.UI;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes.UI
{
    /// <summary>
    /// Opens, closes, hides or blocks windows.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/UI/WindowActions", typeof(QuestSystemCanvasType))]
    public class WindowActionsNode : QuestNode<WindowActionsData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this kind of node.
        /// </summary>
        private string _id = "WindowActionsNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob inputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob outputKnob;

        public override string GetID => _id;

        public override string Title => "Window Actions";

        protected override void CreateQuestData()
        {
            QuestData = new WindowActionsData { Comment = "New Window Actions" };
        }

        /// <summary>
        /// The runtime action's name differs from the node's name; through IGetActionType, this is
        /// where the pairing is defined.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(WindowActQuestAction);
        }
    }
}
