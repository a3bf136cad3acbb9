/*
 * Editor node for a step that changes entity states. It is linked in line through a single
 * QuestData input and a single output, starts with a SetEntityStateQuestData commented "New Set
 * Entity State", and maps to SetEntityStateAction.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Sets the states of entities on the location or in the save.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/EntitySystem/SetEntityState", typeof(QuestSystemCanvasType))]
    public class SetEntityStateNode : QuestNode<SetEntityStateQuestData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns for this node class.
        /// </summary>
        private string _id = "SetEntityStateNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob InputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob OutputKnob;

        public override string GetID => _id;

        public override string Title => "Set Entity State";

        protected override void CreateQuestData()
        {
            QuestData = new SetEntityStateQuestData { Comment = "New Set Entity State" };
        }

        /// <summary>
        /// Through IGetActionType, this names SetEntityStateAction as the runtime action that
        /// applies the states.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(SetEntityStateAction);
        }
    }
}
