/*
 * Counts how many times the quest reaches this node and finishes only when that count equals the
 * configured target. Each pass below the target sends the quest back to its StartAction through
 * QuestSystem, so the graph runs again from the start and returns here. The counter lives in an
 * AchievementData object created once in Init, so it keeps counting across those loops for as long
 * as this action instance exists. Completion goes through OnAsyncOperationComplete, which calls
 * FinishExecution.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using NodeEditorFramework;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class AchievementAction : QuestAction<AchievementQuestData, AchievementNode>, IAsyncQuestAction
    {
        /// <summary>
        /// Progress record for this action; Init creates it with the node's quest id and a count of
        /// 0.
        /// </summary>
        private Quests.Model.AchievementData data;

        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as AchievementNode;
            QuestData = Node.QuestData;
            data = new Quests.Model.AchievementData { QuestId = Node.QuestId };
        }

        protected override void Execute()
        {
            base.Execute();
            // The count goes up before the comparison. With a target of 3, the first two passes
            // restart the quest and the third pass finishes.
            data.Count ++;
            Debug.Log($"Achievement Action {data.QuestId} count {data.Count}" );
            if (QuestData.Count == data.Count)
            {
                OnAsyncOperationComplete();
            }
            else
            {
                RestartAchievement();
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        private void RestartAchievement()
        {
            // Makes the first StartAction in the quest's action list the current action, so the
            // quest is expected to contain one.
            QuestSystem.SetQuestCurrentAction(Quest,
                Quest.QuestActions.Find(q => { return q is StartAction;}));
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            // The first action whose node GUID matches the connected node becomes the next action;
            // with no match, NexAction stays as it was.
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
