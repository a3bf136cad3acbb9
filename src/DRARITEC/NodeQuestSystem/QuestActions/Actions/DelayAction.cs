/*
 * Holds the quest on this node for a configured number of seconds and then finishes. Execute
 * starts a one-shot UniRx timer. When the timer completes it calls OnAsyncOperationComplete, which
 * calls FinishExecution. A paused quest starts no timer.
 */
using System;
using System.Collections.Generic;
using DRARITEC.NodeQuestSystem.Data.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using NodeEditorFramework;
using UniRx;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.QuestActions.Actions
{
    public class DelayAction : QuestAction<DelayQuestData, DelayNode>, IAsyncQuestAction
    {
        public override Node BaseNode
        {
            get { return Node; }
        }

        public override void Init(Node actionNode)
        {
            base.Init(actionNode);
            Node = actionNode as DelayNode;
            QuestData = Node.QuestData;
        }

        protected override void Execute()
        {
            base.Execute();
            if (Quest.IsPaused)
                return;
            Debug.Log("Delay Action");
            // Delay is in seconds, so a value of 1.5 waits 1500 ms. The timer emits once and then
            // completes, and DoOnCompleted fires at that point. The subscription is not stored, so
            // the wait cannot be cancelled from this class.
            Observable.Timer(TimeSpan.FromSeconds(Node.QuestData.Delay))
                .DoOnCompleted(OnAsyncOperationComplete)
                .Subscribe();
        }

        public override void SetActionConnection(List<BaseQuestAction> actions)
        {
            Node nexNode = Node.GetConnectedNode(Node.outputKnob);
            if (nexNode == null)
            {
                Debug.LogWarning("Can't get nex node in " + BaseNode.Title);
                return;
            }

            // The first action whose node GUID matches the connected node becomes next; otherwise
            // NexAction is unchanged.
            foreach (BaseQuestAction action in actions)
            {
                if (action.BaseNode.NodeGuid != nexNode.NodeGuid)
                    continue;
                NexAction = action;
                return;
            }
        }

        public override void StartExecution()
        {
            base.StartExecution();
            Execute();
        }

        public void OnAsyncOperationComplete()
        {
            FinishExecution();
        }
    }
}
