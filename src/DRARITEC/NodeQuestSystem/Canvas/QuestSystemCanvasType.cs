using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;

namespace DRARITEC.NodeQuestSystem.Canvas
{
    /// <summary>
    /// The graph of one quest, saved under Resources/Quests: its nodes, the stages its state nodes may
    /// save and the localization keys its dialogs offer.
    /// </summary>
    public class QuestSystemCanvasType : NodeCanvas
    {
        public QuestIDs QuestId;

        public QuestStages FinishQuestStage;

        public QuestStageModel FinishQuestStageModel;

        public List<QuestStages> SaveStages = new List<QuestStages>();

        public QuestModelKeeper QuestModelKeeper;

        public List<string> LocalizationKeys = new List<string>();

        protected override void Awake()
        {
            base.Awake();
            foreach (var node in nodes.OfType<BaseQuestNode>())
            {
                node.QuestCanvas = this;
            }
        }
    }
}
