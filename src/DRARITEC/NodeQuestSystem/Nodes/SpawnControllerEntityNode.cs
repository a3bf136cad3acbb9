/*
 * Editor node for a spawn step. It chains through one QuestData input knob and one output knob,
 * starts with a SpawnControllerEntityQuestData commented "New Spawn Controller Entity", and
 * reports SpawnControllerEntityAction as the runtime action that does the spawning.
 */
using System;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Nodes
{
    /// <summary>
    /// Spawns one entity per spawner and places it over a target.
    /// </summary>
    [Serializable]
    [Node(false, "Quest/EntitySystem/SpawnControllerEntity", typeof(QuestSystemCanvasType))]
    public class SpawnControllerEntityNode : QuestNode<SpawnControllerEntityQuestData>, IGetActionType
    {
        /// <summary>
        /// Type id that GetID returns; it names the node kind rather than a single instance.
        /// </summary>
        private string _id = "SpawnControllerEntityNode";

        [ValueConnectionKnob("Value", Direction.In, "QuestData", ConnectionCount.Single, NodeSide.Left)]
        public ValueConnectionKnob InputKnob;

        [ValueConnectionKnob("Value", Direction.Out, "QuestData", ConnectionCount.Single, NodeSide.Right)]
        public ValueConnectionKnob OutputKnob;

        public override string GetID => _id;

        public override string Title => "Spawn Controller Entity";

        protected override void CreateQuestData()
        {
            QuestData = new SpawnControllerEntityQuestData { Comment = "New Spawn Controller Entity" };
        }

        /// <summary>
        /// Through IGetActionType, this pairs the editor node with SpawnControllerEntityAction.
        /// </summary>
        public Type GetActionType()
        {
            return typeof(SpawnControllerEntityAction);
        }
    }
}
