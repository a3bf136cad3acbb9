/*
 * Starts another quest from inside the current one and finishes only when QuestSystem calls back.
 * With SelectStage set, the configured stage is passed straight through. Otherwise the stage value
 * is looked up among the public fields of the QuestStages type by matching the stage's string
 * form. A paused quest leaves the action unfinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.Quests;
using NodeEditorFramework;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class ActivateQuestAction : QuestAction<ActivateQuestData, ActivateQuestNode>, IAsyncQuestAction
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as ActivateQuestNode;
            QuestData = Node.QuestData;
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        protected override void Execute()
        {
            base.Execute();
            // Returns without FinishExecution, so the quest stays on this action.
            if (Quest.IsPaused)
                return;
            Debug.Log("ActivateQuest Action");
            if (QuestData.SelectStage)
            {
                // OnAsyncOperationComplete is passed as the callback, so FinishExecution runs when
                // StartQuest reports completion, not when this call returns.
                QuestSystem.StartQuest(OnAsyncOperationComplete, QuestData.QuestToActivate, QuestData.QuestStage);
            }
            else
            {
                // Reads the values of the public fields declared on QuestStages.
                IEnumerable<QuestStages> quests = typeof(QuestStages).GetFields().Select(f => (QuestStages) f.GetValue(f));
                // The first value whose Contains accepts the stage's ToString text wins. When none
                // does, FirstOrDefault yields the type's default, and that is what StartQuest
                // receives.
                var result = quests.FirstOrDefault(x => x.Contains(QuestData.QuestStage.ToString()));
                QuestSystem.StartQuest(OnAsyncOperationComplete, QuestData.QuestToActivate, result);
            }
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.OutputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            // The next action is the first one whose node GUID matches the node on OutputKnob; if
            // none matches, NexAction is left unchanged.
            foreach (BaseQuestAction action in actions)
            {
                if (action.BaseNode.NodeGuid != nexNode.NodeGuid)
                    continue;
                NexAction = action;
                return;
            }
        }

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
